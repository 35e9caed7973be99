using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.Database;
using GalraVo.Services.Notification;
using Newtonsoft.Json;
using Prism.Ioc;
using Xunit;

namespace GalraVo.Tests
{
    /// <summary>The services, helpers and rules the jobs rest on, as the started app holds them.</summary>
    [Collection("phone")]
    public class ServiceTests
    {
        [Fact]
        public void Every_service_the_app_injects_resolves_from_its_container()
        {
            using var phone = new TestPhone();
            var needed = new[] { typeof(App).Assembly, typeof(Droid.MainActivity).Assembly }
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && t.Namespace != null && (t.Namespace.Contains(".Services") || t.Namespace.Contains(".ViewModels")))
                .SelectMany(t => t.GetConstructors().SelectMany(c => c.GetParameters()))
                .Select(p => p.ParameterType)
                .Where(t => t.IsInterface && (t.Namespace.StartsWith("GalraVo") || t.Namespace.StartsWith("Prism")))
                .Distinct().ToList();

            Assert.Contains(typeof(Services.Account.IAccountService), needed);
            foreach (var type in needed)
                Assert.NotNull(phone.Phone.Call(() => ((App)Xamarin.Forms.Application.Current).Container.Resolve(type)));
        }

        [Fact]
        public void A_call_after_the_session_is_dropped_shows_the_alert_and_then_the_login_page()
        {
            using var phone = new TestPhone();
            phone.LogIn();
            phone.LogInElsewhere();

            phone.Phone.Run(() => _ = phone.Resolve<INotificationService>().GetCountNoti());

            var alert = phone.Screen();
            Assert.Contains("!! alert", alert);
            phone.Phone.Tap("OK");
            Assert.Contains("(LoginPage)", phone.Screen());
        }

        [Fact]
        public void A_call_while_the_first_password_is_unchanged_shows_the_alert_and_then_the_change_page()
        {
            using var phone = new TestPhone();
            phone.LogIn(TestBackend.FirstLoginUser, TestBackend.FirstLoginPassword);

            phone.Phone.Run(() => _ = phone.Resolve<INotificationService>().GetCountNoti());

            Assert.Contains("!! alert", phone.Screen());
            phone.Phone.Tap("OK");
            Assert.Contains("(ChangePassFirstPage2)", phone.Screen());
        }

        [Fact]
        public void A_pushed_index_change_updates_the_shared_index_row()
        {
            using var phone = new TestPhone();
            var rows = new ObservableCollection<IndexModel>();

            phone.Phone.Call(() =>
            {
                IndexPriceHelper.Instance().InstanceIndexObject(ref rows, new List<string> { "VNI" });
                IndexPriceHelper.Instance().UpdateIndexPrice(JsonConvert.DeserializeObject<IndexPriceDto>(
                    "[[\"VNI_IndexValue\",\"1250.5\"],[\"VNI_Change\",\"-3.2\"],[\"VNI_ChangePercent\",\"-0.26\"],[\"XYZ_Change\",\"1\"]]"));
                return 0;
            });

            Assert.Equal("1250.5", rows[0].IndexValue);
            Assert.Equal("-3.2", rows[0].Change);
            Assert.Equal("-0.26", rows[0].ChangePercent);
        }

        [Fact]
        public void Number_helpers_read_and_write_amounts()
        {
            Assert.Equal(1234.5, "1,234.5".ConvertToDouble());
            Assert.Equal(0, "abc".ConvertToDouble());
            Assert.Equal(0, ((string)null).ConvertToDouble());
            var words = NumberHelpers.ConvertWholeNumber("1500000");
            Assert.Contains("triệu", words);
            Assert.EndsWith("đồng", words.Trim());
        }

        [Fact]
        public void The_notification_store_keeps_what_the_server_sends_and_fetches_only_newer_ones()
        {
            using var phone = new TestPhone();
            phone.LogIn();
            var store = phone.Resolve<IDatabaseService>();
            var seeded = phone.Server.Data.Notifications.Count(n => n.Client == "ALL" || n.Client == TestBackend.User);

            Assert.True(Await(phone, () => store.DeleteCacheNotification()));
            Assert.True(Await(phone, () => store.UpdateNotification()));
            Assert.Equal(seeded, Await(phone, () => store.GetAllNotifycation()).Count);

            phone.Admin("notify?title=Matched&content=VN30F2612");
            Assert.True(Await(phone, () => store.UpdateNotification()));
            var all = Await(phone, () => store.GetAllNotifycation());
            Assert.Equal(seeded + 1, all.Count);
            Assert.Equal("Matched", all[0].Title);
        }

        private static T Await<T>(TestPhone phone, Func<System.Threading.Tasks.Task<T>> call)
        {
            System.Threading.Tasks.Task<T> task = null;
            phone.Phone.Run(() => task = call());
            return task.GetAwaiter().GetResult();
        }

    }
}
