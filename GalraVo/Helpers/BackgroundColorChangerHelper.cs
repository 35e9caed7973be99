/*
 * Briefly flashes a background colour on a view or text span, then restores it on a timer, to mark
 * a changed value or a tap. The two PropertyChanged handlers act only on Text or FormattedText
 * changes and pick one target in order: the parent StackLayout if one is passed, else the sender
 * as a Label, else the sender as a Span. The other two methods flash a caller-supplied view, or a
 * Span, Label or SvgCachedImage sender. Each flash starts its own one-shot Device timer, and
 * returning false from the callback stops it after a single run.
 */
using GalraVo.Resources;
using System;
using Xamarin.Forms;
using System.ComponentModel;
using static GalraVo.Configurations.AppConstants;
using FFImageLoading.Svg.Forms;

namespace GalraVo.Helpers
{
    public class BackgroundColorChangerHelper
    {
        /// <summary>
        /// Meant as a PropertyChanged handler. The highlight colour depends on isDarkScreen. After
        /// one second a parent always reverts to ColorWatchlistBg, while a Label or Span reverts to
        /// ColorWatchlistBg on dark screens and to transparent otherwise. Timers are never
        /// cancelled: changes at 0 s and 0.5 s both start timers, so the colour is restored at 1 s,
        /// only half a second after the second change.
        /// </summary>
        public static void SetBackgroundColorChange(object sender, PropertyChangedEventArgs e, StackLayout parent = null, 
            bool isDarkScreen = false)
        {
            try
            {
                // Other property changes must not trigger a flash; a null e throws here and is
                // logged by the catch.
                if (e.PropertyName != "Text" && e.PropertyName != "FormattedText")
                    return;
                // A supplied parent takes priority, and the sender is then ignored.
                if (parent != null)
                {
                    parent.BackgroundColor = isDarkScreen ? ColorConstants.ColorWatchlistBgChange : ColorConstants.ColorFENNEVOLightGray;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        parent.BackgroundColor = ColorConstants.ColorWatchlistBg;
                        parent = null;
                        return false;
                    });
                    return;
                }

                var label = sender as Label;
                if (label != null)
                {
                    label.BackgroundColor = isDarkScreen ? ColorConstants.ColorWatchlistBgChange : ColorConstants.ColorFENNEVOLightGray;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        label.BackgroundColor = isDarkScreen ? ColorConstants.ColorWatchlistBg : Color.Transparent;
                        label = null;
                        return false;
                    });
                    return;
                }

                var span = sender as Span;
                if (span != null)
                {
                    span.BackgroundColor = isDarkScreen ? ColorConstants.ColorWatchlistBgChange : ColorConstants.ColorFENNEVOLightGray;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        span.BackgroundColor = isDarkScreen ? ColorConstants.ColorWatchlistBg : Color.Transparent;
                        span = null;
                        return false;
                    });
                }
            }
            catch (Exception e1)
            {
                CrashesHelper.TrackError(e1);
            }
        }

        /// <summary>
        /// Same flow as SetBackgroundColorChange but with fixed colours: every target flashes
        /// ColorWatchlistBgChange and returns to ColorWatchlistBg1 after one second, with no
        /// transparent case.
        /// </summary>
        public static void SetBackgroundDarkGrayColorChange(object sender, PropertyChangedEventArgs e, StackLayout parent = null)
        {
            try
            {
                if (e.PropertyName != "Text" && e.PropertyName != "FormattedText")
                    return;
                if (parent != null)
                {
                    parent.BackgroundColor = ColorConstants.ColorWatchlistBgChange;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        parent.BackgroundColor = ColorConstants.ColorWatchlistBg1;
                        parent = null;
                        return false;
                    });
                    return;
                }

                var label = sender as Label;
                if (label != null)
                {
                    label.BackgroundColor = ColorConstants.ColorWatchlistBgChange;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        label.BackgroundColor = ColorConstants.ColorWatchlistBg1;
                        label = null;
                        return false;
                    });
                    return;
                }

                var span = sender as Span;
                if (span != null)
                {
                    span.BackgroundColor = ColorConstants.ColorWatchlistBgChange;
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        span.BackgroundColor = ColorConstants.ColorWatchlistBg1;
                        span = null;
                        return false;
                    });
                }
            }
            catch (Exception e1)
            {
                CrashesHelper.TrackError(e1);
            }
        }

        /// <summary>
        /// Tap feedback: shows colorLast at once and puts colorFirst back after 0.1 s, so
        /// colorFirst should be the view's resting colour.
        /// </summary>
        public static void SetBackgroundColorClicked(View view, Color colorFirst, Color colorLast)
        {
            view.BackgroundColor = colorLast;

            Device.StartTimer(TimeSpan.FromSeconds(0.1), () =>
            {
                view.BackgroundColor = colorFirst;
                return false;
            });
        }

        /// <summary>
        /// Parses colorChange with Color.FromHex and shows it for time seconds, 1 by default. It
        /// then sets the background to transparent rather than to its earlier colour. Senders of
        /// any other type are left unchanged.
        /// </summary>
        public static void ChangeBackGroundColorIndex(object sender, string colorChange, double time = 1)
        {

            if (sender is Span span)
            {
                span.BackgroundColor = Color.FromHex(colorChange);
                Device.StartTimer(TimeSpan.FromSeconds(time), () =>
                {
                    span.BackgroundColor = Color.Transparent;
                    return false;
                });
            }

            if (sender is Label label)
            {
                label.BackgroundColor = Color.FromHex(colorChange);
                Device.StartTimer(TimeSpan.FromSeconds(time), () =>
                {
                    label.BackgroundColor = Color.Transparent;
                    return false;
                });
            }

            if (sender is SvgCachedImage SvgImg)
            {
                SvgImg.BackgroundColor = Color.FromHex(colorChange);
                Device.StartTimer(TimeSpan.FromSeconds(time), () =>
                {
                    SvgImg.BackgroundColor = Color.Transparent;
                    return false;
                });
            }

        }

    }
}
