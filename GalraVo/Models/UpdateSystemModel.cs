/*
 * Adds a Desc text to the update-system DTO, set through the inherited SetProperty helper.
 */
using GalraVo.Models.Dto;

namespace GalraVo.Models
{
    public class UpdateSystemModel : UpdateSystemDto
    {
        private string _desc;
        public string Desc
        {
            get => _desc;
            set => SetProperty(ref _desc, value);
        }
    }
}
