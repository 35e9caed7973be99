/*
 * Shows a shared calendar view in a popup. The view lives in ContentPageCache and is built on
 * first need. After the appearing animation ends, it is registered for date selection and added to
 * the Calendar layout. When the disappearing animation begins, it is unregistered and detached so
 * a later popup can reuse it.
 */
using GalraVo.Animations;
using GalraVo.Core;
using GalraVo.Helpers;
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : PopupPage
    {
        private bool _isFistInstance;

        public CalendarPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearingAnimationBegin()
        {
            base.OnDisappearingAnimationBegin();
            (ContentPageCache.Calendar as CalendarView)?.UnRegisterSelectDate();

            if (ContentPageCache.Calendar != null)
            {
                // Detached here so the next popup can add the same cached view to its own layout.
                Calendar.Children.Remove(ContentPageCache.Calendar);
            }
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            // The loading indicator is hidden before the calendar is attached.
            Load.IsVisible = false;
            if (ContentPageCache.Calendar == null)
            {
                ContentPageCache.Calendar = new CalendarView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }

            (ContentPageCache.Calendar as CalendarView).RegisterSelectDate();
            Calendar.Children.Add(ContentPageCache.Calendar);

            return base.OnAppearingAnimationEndAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Asks the platform service to force portrait each time the popup appears.
            DependencyService.Get<IOrientationHandler>().ForcePortrait();
        }
    }
}
