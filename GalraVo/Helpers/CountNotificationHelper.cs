/*
 * Keeps one shared notification-count model for the badge and fills it from the notification
 * service. GetInstance creates the single instance on first use. GetCountNotification fetches the
 * count and writes the badge text, the visibility flag and, on Android, the badge offset, while
 * ResetCountNoti clears the text and flag.
 */
using System;
using GalraVo.Core;
using GalraVo.Models;
using GalraVo.Services.Notification;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public class CountNotificationHelper
    {
        private static CountNotificationHelper _countNotificationHelper;

        public bool IsFirstLoginApp;
        public CountNotiModel CountNotiModel;
        /// <summary>
        /// Set while a fetch is running so overlapping calls return at once; it is cleared on every
        /// exit path.
        /// </summary>
        private bool IsBlockDouble = false;

        private CountNotificationHelper()
        {
            CountNotiModel = new CountNotiModel();
        }

        public static CountNotificationHelper GetInstance()
        {
            if (_countNotificationHelper == null)
            {
                _countNotificationHelper = new CountNotificationHelper();
            }

            return _countNotificationHelper;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and see the result only through
        /// CountNotiModel.
        /// </summary>
        public async void GetCountNotification(INotificationService notificationService)
        {
            if (IsBlockDouble)
            {
                return;
            }
            IsBlockDouble = true;
            try
            {
                var countNoti = await notificationService.GetCountNoti();
                var countCheckServer = 1;
                // After the first request, retries while the result is null; the counter check
                // allows three retries, four requests in all.
                while(countNoti == null)
                {
                    if(countCheckServer > 3)
                    {
                        break;
                    }
                    countNoti = await notificationService.GetCountNoti();
                    countCheckServer++;
                }

                if(countNoti == null)
                {
                    CountNotiModel.IsCheckCount = false;
                    CountNotiModel.CountNotification = "0";
                    IsBlockDouble = false;
                    return;
                }
                // Counts above 9 collapse to 9+: 12 shows 9+ with offset (2, -2) on Android, and 3
                // shows 3 with offset (-4, 0). Zero or negative counts hide the badge.
                if (countNoti.Count > 0)
                {
                    if (countNoti.Count > 9)
                    {
                        CountNotiModel.CountNotification = "9+";

                        if (Device.RuntimePlatform == "Android")
                        {
                            CountNotiModel.OffsetBadge = new Point(2, -2);
                        }
                    }
                    else
                    {
                        CountNotiModel.CountNotification = countNoti.Count.ToString();
                        if (Device.RuntimePlatform == "Android")
                        {
                            CountNotiModel.OffsetBadge = new Point(-4, 0);
                        }
                    }
                    CountNotiModel.IsCheckCount = true;

                }
                else
                {
                    CountNotiModel.CountNotification = "0";
                    CountNotiModel.IsCheckCount = false;
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }

            IsBlockDouble = false;
        }


        /// <summary>
        /// Replaces the caller's variable with this helper's CountNotiModel.
        /// </summary>
        public void UpdateCountNoti(ref CountNotiModel countNoti)
        {
            countNoti = CountNotiModel;
        }

        public void ResetCountNoti()
        {
            CountNotiModel.IsCheckCount = false;
            CountNotiModel.CountNotification = "0";
        }

    }
}
