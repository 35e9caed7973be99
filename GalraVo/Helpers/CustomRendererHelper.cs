using Xamarin.Forms;

namespace GalraVo.Helpers
{
    /// <summary>
    /// Extension helpers for setting bindable properties on views.
    /// </summary>
    public static class CustomRendererHelper
    {
        /// <summary>
        /// Prevents a binding from replacing a value locked by previous operations, which causes issues when rebinding.
        /// The value will be updated only if the new value doesn't equal its current value.
        /// </summary>
        /// <typeparam name="T">The <see cref="View"/> object of the <see cref="BindableProperty"/>.</typeparam>
        /// <typeparam name="TValue">The value of the <see cref="BindableProperty"/></typeparam>
        /// <param name="sender"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public static void SetSafeValue<T, TValue>(this T sender, BindableProperty propertyName, TValue value, BindingMode mode = BindingMode.OneWay) where T : View
        {
            // Comparing first avoids a SetValue that would overwrite a value held by an earlier
            // operation or a binding. The mode argument is not read here.
            if (!Equals(sender.GetValue(propertyName), value))
            {
                sender.SetValue(propertyName, value);
            }
        }
    }
}
