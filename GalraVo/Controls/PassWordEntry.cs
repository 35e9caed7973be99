/*
 * A CustomEntry subclass whose empty constructor adds nothing beyond its base.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public class PassWordEntry : CustomEntry
    {
        #region constructor
        public PassWordEntry()
        {
        }
        #endregion

    }
}
