/*
 * Pairs a display title with one stock's info object.
 */
using GalraVo.Models.Dto;

namespace GalraVo.ViewModels.Info
{
    public class GroupTemplateCodeList
    {
        public string Title { get; set; }

        public StockInfoDto StockInfoDto { get; set; }
    }
}
