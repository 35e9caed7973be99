/*
 * A reusable header for a date-range search: it shows a start date, an end date and a search
 * button, and hands user actions back to whatever binds to it. Three string properties push their
 * new values into named child elements through their change callbacks. The From and To areas get
 * tap recognizers that run the bound date commands with their bound parameters. The button runs
 * the bound search command. Every command and parameter is read at the moment of the tap or click,
 * so bindings can be set or replaced in any order after construction.
 */
#pragma warning disable CS1591

using Xamarin.Forms;

namespace GalraVo.Views.Template {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HeaderHistoryView : global::Xamarin.Forms.ContentView {
        public HeaderHistoryView() {
            // InitializeComponent must run first, because it creates the named elements From, To
            // and btnSearch that the following lines attach handlers to.
            InitializeComponent();
            var FromTapRecognizer = new  Xamarin.Forms.TapGestureRecognizer();
            FromTapRecognizer.Tapped += (s,e)=> {
                // If no command is bound, or CanExecute returns false, the tap is ignored.
                if(FromDateCommand != null && FromDateCommand.CanExecute(null)){
                    FromDateCommand.Execute(FromDateCommandParameter);
                }
            };
            From.GestureRecognizers.Add(FromTapRecognizer);
            var ToTapRecognizer = new  Xamarin.Forms.TapGestureRecognizer();
            ToTapRecognizer.Tapped += (s,e)=> {
                if(ToDateCommand != null && ToDateCommand.CanExecute(null)){
                    ToDateCommand.Execute(ToDateCommandParameter);
                }
            };
            To.GestureRecognizers.Add(ToTapRecognizer);
            
            // The search command always receives a null parameter, unlike the two date commands.
            btnSearch.Clicked += (e,o)=>{
                if(SearchCommand != null && SearchCommand.CanExecute(null))
                {
                    SearchCommand.Execute(null);
                }
            };
        }
        
        /// <summary>
        /// The callback fires only when the value changes. The default "" therefore never reaches
        /// FromDate, which keeps its markup text until, for example, TextFromDate = "01/02" sets
        /// FromDate.Text to "01/02".
        /// </summary>
        public static BindableProperty TextFromDateProperty = BindableProperty.Create ("TextFromDate", typeof (string), typeof (HeaderHistoryView), "", Xamarin.Forms.BindingMode.TwoWay, (BindableProperty.ValidateValueDelegate)null, TextFromDatePropertyChanged, (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        private static void TextFromDatePropertyChanged(object control,object oldValue, object newValue) {
            var tc = (HeaderHistoryView)control;
            if (tc != null){
                // A null new value clears the label text instead of writing the word "null".
                tc.FromDate.Text = newValue?.ToString();
            }
        }
        public string TextFromDate {
            // Returns null when the property was explicitly set to null, otherwise the stored
            // string.
            get { return GetValue (TextFromDateProperty)?.ToString (); }
            set { SetValue (TextFromDateProperty, value); }
        }    
        /// <summary>
        /// Behaves like TextFromDateProperty, but targets the ToDate element.
        /// </summary>
        public static BindableProperty TextToDateProperty = BindableProperty.Create ("TextToDate", typeof (string), typeof (HeaderHistoryView), "", Xamarin.Forms.BindingMode.TwoWay, (BindableProperty.ValidateValueDelegate)null, TextToDatePropertyChanged, (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        private static void TextToDatePropertyChanged(object control,object oldValue, object newValue) {
            var tc = (HeaderHistoryView)control;
            if (tc != null){
                tc.ToDate.Text = newValue?.ToString();
            }
        }
        public string TextToDate {
            get { return GetValue (TextToDateProperty)?.ToString (); }
            set { SetValue (TextToDateProperty, value); }
        }    
        /// <summary>
        /// Behaves like the date text properties, but sets the caption of btnSearch.
        /// </summary>
        public static BindableProperty TextButtonSearchProperty = BindableProperty.Create ("TextButtonSearch", typeof (string), typeof (HeaderHistoryView), "", Xamarin.Forms.BindingMode.TwoWay, (BindableProperty.ValidateValueDelegate)null, TextButtonSearchPropertyChanged, (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        private static void TextButtonSearchPropertyChanged(object control,object oldValue, object newValue) {
            var tc = (HeaderHistoryView)control;
            if (tc != null){
                tc.btnSearch.Text = newValue?.ToString();
            }
        }
        public string TextButtonSearch {
            get { return GetValue (TextButtonSearchProperty)?.ToString (); }
            set { SetValue (TextButtonSearchProperty, value); }
        }    
        /// <summary>
        /// The command properties default to null and use the standard one-way binding mode, so the
        /// view only reads them and never writes them back.
        /// </summary>
        public static readonly BindableProperty SearchCommandProperty =BindableProperty.Create(nameof(SearchCommand), typeof(System.Windows.Input.ICommand), typeof(HeaderHistoryView),default(System.Windows.Input.ICommand));
        public System.Windows.Input.ICommand SearchCommand {
            get { return (System.Windows.Input.ICommand)GetValue (SearchCommandProperty); }
            set { SetValue (SearchCommandProperty, value); }
        }
        public static readonly BindableProperty FromDateCommandProperty =BindableProperty.Create(nameof(FromDateCommand), typeof(System.Windows.Input.ICommand), typeof(HeaderHistoryView),default(System.Windows.Input.ICommand));
        public System.Windows.Input.ICommand FromDateCommand {
            get { return (System.Windows.Input.ICommand)GetValue (FromDateCommandProperty); }
            set { SetValue (FromDateCommandProperty, value); }
        }
        public static readonly BindableProperty ToDateCommandProperty =BindableProperty.Create(nameof(ToDateCommand), typeof(System.Windows.Input.ICommand), typeof(HeaderHistoryView),default(System.Windows.Input.ICommand));
        public System.Windows.Input.ICommand ToDateCommand {
            get { return (System.Windows.Input.ICommand)GetValue (ToDateCommandProperty); }
            set { SetValue (ToDateCommandProperty, value); }
        }
            
        /// <summary>
        /// Whatever is bound here is passed unchanged to FromDateCommand.Execute on each tap of
        /// From.
        /// </summary>
        public static readonly BindableProperty FromDateCommandParameterProperty =BindableProperty.Create(nameof(FromDateCommandParameter), typeof(object), typeof(HeaderHistoryView),default(object));
        public object FromDateCommandParameter {
            get => GetValue (FromDateCommandParameterProperty);
            set => SetValue (FromDateCommandParameterProperty, value);
        }
            
        /// <summary>
        /// Passed unchanged to ToDateCommand.Execute on each tap of To.
        /// </summary>
        public static readonly BindableProperty ToDateCommandParameterProperty =BindableProperty.Create(nameof(ToDateCommandParameter), typeof(object), typeof(HeaderHistoryView),default(object));
        public object ToDateCommandParameter {
            get => GetValue (ToDateCommandParameterProperty);
            set => SetValue (ToDateCommandParameterProperty, value);
        }
    }
}
