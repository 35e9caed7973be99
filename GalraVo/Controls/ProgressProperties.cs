/*
 * Declares three attached properties owned by ProgressBar: a double progress defaulting to 0, an
 * int animation time defaulting to 800, and a string easing defaulting to null. Each has a static
 * Get/Set pair that reads or writes it on any BindableObject. This class only stores the values
 * and does not animate anything itself.
 */
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public static class ProgressProperties
    {
        #region bindable properties

        /// <summary>
        /// Every property here is TwoWay by default, so bound sources receive values set on the
        /// control.
        /// </summary>
        public static BindableProperty AnimatedProgressProperty =
            BindableProperty.CreateAttached(
                "AnimatedProgress",
                typeof(double),
                typeof(ProgressBar),
                0d, BindingMode.TwoWay);

        public static BindableProperty AnimatedProgressAnimationTimeProperty =
            BindableProperty.CreateAttached(
                "AnimatedProgressAnimationTime",
                typeof(int),
                typeof(ProgressBar),
                800, BindingMode.TwoWay);

        public static BindableProperty AnimatedProgressEasingProperty =
            BindableProperty.CreateAttached(
                "AnimatedProgressEasing",
                typeof(string),
                typeof(ProgressBar),
                null, BindingMode.TwoWay);

        #endregion bindable properties

        #region getters and setters

        public static double GetAnimatedProgress(BindableObject target)
        {
            // Casts the stored object back to double; a target that was never set returns the
            // default 0.
            return (double)target.GetValue(AnimatedProgressProperty);
        }

        public static void SetAnimatedProgress(BindableObject target, double value)
        {
            target.SetValue(AnimatedProgressProperty, value);
        }

        public static int GetAnimatedProgressAnimationTime(BindableObject target)
        {
            return (int)target.GetValue(AnimatedProgressAnimationTimeProperty);
        }

        public static void SetAnimatedProgressAnimationTime(BindableObject target, int value)
        {
            target.SetValue(AnimatedProgressAnimationTimeProperty, value);
        }

        public static string GetAnimatedProgressEasing(BindableObject target)
        {
            // Returns null unless an easing name was set.
            return (string)target.GetValue(AnimatedProgressEasingProperty);
        }

        public static void SetAnimatedProgressEasing(BindableObject target, string value)
        {
            target.SetValue(AnimatedProgressEasingProperty, value);
        }

        #endregion getters and setters
    }
}
