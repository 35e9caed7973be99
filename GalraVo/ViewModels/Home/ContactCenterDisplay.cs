/*
 * Wraps a contact center so that bindings can read CenterName_VI through one DisplayText property.
 */
using GalraVo.Configurations;

namespace GalraVo.ViewModels.Home
{
    public class ContactCenterDisplay:ContactCenter
    {
        public string DisplayText
        {
            get
            {
               return CenterName_VI;
            }
        }
        
    }
}
