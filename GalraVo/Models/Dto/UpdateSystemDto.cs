using Prism.Mvvm;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Maintenance ("shovel") notice: its status, Vietnamese and English descriptions and the time
    /// and date it lasts until.
    /// </summary>
    public class UpdateSystemDto : BindableBase
    {
        public UpdateSystemStatus FUStatus { get; set; }

        public string FUDescVN { get; set; }

        public string FUDescEN { get; set; }

        public string FUToTime { get; set; }

        public string FUTodate { get; set; }
    }
}
