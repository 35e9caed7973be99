/*
 * Adds to OrderTemplateModel a bindable IsVisibleDelete flag that is set through the inherited
 * SetProperty.
 */
using Prism.Mvvm;
using GalraVo.Models.Dto;

namespace GalraVo.Models
{
    public class OrderTemplateModelExtend : OrderTemplateModel
    {
        private bool isVisibleDelete;
        public bool IsVisibleDelete
        {
            get { return isVisibleDelete; }
            set { SetProperty(ref isVisibleDelete, value); }
        }
    }
}
