using System;
using System.Linq;
using DeviceStandIn;
using MobileFramework.Engine;
using Module.UserInfo;
using Module.Valutazione;
using Xunit;

namespace MobileApp.Tests
{
    public class H11ScratchTests : AppTest
    {
        static void W(string s) => System.IO.File.AppendAllText("/tmp/h11-scratch.txt", s + "\n");
        static void WaitScreen(string text) => WaitFor(() => Screen.Contains(text) ? Screen : null, text + " on the screen");

        [Fact]
        public void Scratch1()
        {
            Login("cliente1", "Cliente.2024");
            Open("app-userInfo");
            WaitPage<UserInfoPage>();
            WaitScreen("C000001");
            Set("ChangePhoneNumber", true);
            Run("UpdateDataCommand");
            W("blank phone: " + WaitFor(() => Get("MessageLabel") as string, "m"));
            Set("ChangePhoneNumber", false);
            Set("IsPrivacy3", true);
            Set("ChangeEmail", true);
            Set("Email", "nuova@example.it");
            Set("EmailConferma", "nuova@example.it");
            W(Screen);
            Assert.True(DeviceHost.Click("Salva"));
            Answer("Aggiornamento in corso", "Conferma");
            Answer("Aggiornamento eseguito con successo");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            W("AFTER SAVE:\n" + Screen);
            W("errors: " + string.Join("\n", DeviceHost.Errors));
            Open("app-home");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            Open("app-userInfo");
            WaitPage<UserInfoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            W("REOPEN:\n" + Screen);
        }

        [Fact]
        public void Scratch2()
        {
            Login("cliente1", "Cliente.2024");
            Open("app-valutaServizio");
            WaitPage<ValutaServizioPage>();
            W(Screen);
            Set("SearchDateFrom", DateTime.Today.AddDays(-100));
            Set("SearchDateTo", DateTime.Today.AddDays(-50));
            Run("SearchCommand");
            var d = WaitDialog(); W("no orders: " + d.Title + " / " + d.Message + " [" + string.Join(",", d.Buttons) + "]");
            d.Tap(d.Buttons[0]);
            Set("SearchDateFrom", DateTime.Today.AddDays(-4));
            Set("SearchDateTo", DateTime.Today.AddDays(3));
            Run("SearchCommand");
            WaitPage<ListaDaValutarePage>();
            W(Screen);
            DeviceHost.Select(0);
            var modal = WaitPage<ValutazioneModal>();
            W(Screen);
            // select one then tap another emoticon image
            DeviceHost.Select(0);
            DeviceHost.Pump(TimeSpan.FromMilliseconds(200));
            var images = DeviceHost.Elements(modal).OfType<Xamarin.Forms.ListView>().First();
            W("selected flags: " + string.Join(",", Module.Valutazione.Data.EvaluetionHandler.Instance.Values.Select(v => v.Codice + "=" + v.Selected)));
            // tap the image of the 3rd item via its gesture
            var item = Module.Valutazione.Data.EvaluetionHandler.Instance.Values[2];
            var img = new Xamarin.Forms.Image { BindingContext = item };
            var tap = new Xamarin.Forms.TapGestureRecognizer();
            tap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new Xamarin.Forms.Binding("Id"));
            img.GestureRecognizers.Add(tap);
            tap.Tapped += (s, e) => typeof(ValutazioneModal).GetMethod("SelectAndConfirm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(modal, new object[] { s, e });
            tap.SendTapped(img);
            W("selected flags after tap: " + string.Join(",", Module.Valutazione.Data.EvaluetionHandler.Instance.Values.Select(v => v.Codice + "=" + v.Selected)));
            WaitPage<ListaDaValutarePage>();
            DeviceHost.Pump(TimeSpan.FromMilliseconds(300));
            W("LIST:\n" + Screen);
            DeviceHost.Back();
            WaitPage<ValutaServizioPage>();
            Run("SearchCommand");
            WaitPage<ListaDaValutarePage>();
            DeviceHost.Pump(TimeSpan.FromMilliseconds(300));
            W("NEW SEARCH:\n" + Screen);
            W("errors: " + string.Join("\n", DeviceHost.Errors));
        }

        [Fact]
        public void Scratch3()
        {
            Login("agente1", "Agente.2024");
            Open("app-userInfo");
            WaitPage<UserInfoPage>();
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            W("AGENT:\n" + Screen);
            Open("app-home");
            DeviceHost.Pump(TimeSpan.FromSeconds(1));
            Open("app-registration");
            var d = WaitDialog(); W("reg: " + d.Title + " / " + d.Message);
        }
    }
}
