/*
 * Names a series and holds its stock codes as one comma-separated string.
 */
using GalraVo.Models.Dto;

namespace GalraVo.ViewModels.Info
{
    public class TemplateCodeList
    {
        public string Title { get; set; }

        public string CodeList { get; set; }
    }
}
