/*
 * Runs MainActivity end to end on a simulated Android host. Each test gets a fresh data folder
 * whose default preferences file points the login screen at the shared server fixture's URL. The
 * test launches the activity and drives it with text commands ("type", "tap", "key", "select",
 * "scan", "camera", "menu", "back") sent to Launcher.Screen. It then checks the rendered screen,
 * control values, the panel count and the lines the host logged: dialogs, toasts and sounds. Reads
 * go through Device.Invoke so they happen on the UI thread. Dispose tears down every activity and
 * fails the test if any "crash:" line was logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Widget;
using ru.az.Controls;
using ru.az.Terminal.Transport;
using Xunit;

namespace TermDroid.Tests
{
    /// <summary>The panels as a user meets them: MainActivity launched on a fresh data folder, driven through the Launcher's commands.</summary>
    [Collection("WmsServer")]
    public class PanelTests : IDisposable
    {
        /// <summary>
        /// Server address from the fixture; written into the preferences as LoginString and
        /// expected back on the login and preferences screens.
        /// </summary>
        private readonly string url;

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and gives it
        /// its own GUID-named folder.
        /// </summary>
        public PanelTests(ServerFixture fixture)
        {
            url = fixture.Server.Url;
            Device.App = typeof(MainActivity).Assembly;
            Device.DataDir = Path.Combine(Path.GetTempPath(), "panel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Device.DataDir, "shared_prefs"));
            // Written before any launch, so the login screen's server picker starts with exactly
            // this one entry, shown as "<WMS> of 1" with value url.
            File.WriteAllText(PrefsFile, "<map><string name=\"LoginString\">" + url + "</string></map>");
            // Device.Lines is shared with the host and is read under the same lock elsewhere;
            // clearing it means Count and Printed only see this test's output.
            lock (Device.Lines) Device.Lines.Clear();
        }

        public void Dispose()
        {
            // Restores the camera flag so a test that fails while it is false cannot leak that
            // state into the next test.
            Device.HasCamera = true;
            // Timers are stopped before Finish so a tick cannot open another form while the stack
            // is being unwound; the loop repeats until no activity is left on top.
            Device.Invoke(() =>
            {
                while (Device.Top != null)
                {
                    (Device.Top as MainActivity)?.panels.Cast<BasePanel>().ToList().ForEach(p => p.setTimerState(false));
                    Device.Top.Finish();
                }
            });
            Connection.logoff(Application.Context);
            // A folder that cannot be deleted is ignored rather than turning teardown into a
            // failure.
            try { Directory.Delete(Device.DataDir, true); } catch (IOException) { }
            // Runs last, so a test whose assertions all passed still fails if the host logged a
            // "crash:" line during the test or the teardown above.
            lock (Device.Lines) Assert.DoesNotContain(Device.Lines, l => l.StartsWith("crash:"));
        }

        private static string PrefsFile { get { return Path.Combine(Device.DataDir, "shared_prefs", "ru.az.termdroid_preferences.xml"); } }
        private static MainActivity Main { get { return (MainActivity)Device.Top; } }
        private static BasePanel Panel() { return Device.Invoke(() => Main.getCurrentPanel()); }
        private static int Panels() { return Device.Invoke(() => Main.panels.Count); }
        /// <summary>
        /// getValue is the form's value, which for numbers is in invariant format; Text below is
        /// what the widget shows, e.g. "2,5" shown versus "2.5" returned in the NumberBox test.
        /// </summary>
        private static string Val(string code) { return Device.Invoke(() => Main.getCurrentPanel().getControl(code).getValue()); }
        private static string Text(string code) { return Device.Invoke(() => ((TextView)Main.getCurrentPanel().getControl(code).getControl()).Text); }
        /// <summary>
        /// Reads the private timer field by reflection; the tests treat null as "timer stopped" and
        /// non-null as "running".
        /// </summary>
        private static object Timer(BasePanel p) { return typeof(BasePanel).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p); }
        /// <summary>
        /// Counts exact matches only, so "sound: beep" must be the whole line.
        /// </summary>
        private static int Count(string line) { lock (Device.Lines) return Device.Lines.Count(l => l == line); }
        private static bool Printed(string line) { return Count(line) > 0; }
        private static bool Dialogs() { lock (Device.Lines) return Device.Lines.Any(l => l.StartsWith("dialog:")); }

        /// <summary>The screen, one trimmed line after another, joined by "|".</summary>
        private static string Scr()
        {
            // For example, rendered lines "== Операции ==" and "  1. (F1-Приёмка)" become "==
            // Операции ==|1. (F1-Приёмка)". The "N." numbers are the indexes that "type", "tap"
            // and "select" address.
            return string.Join("|", Launcher.Screen.Render().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
        }

        private static void Run(params string[] commands)
        {
            // Commands run in the given order, so field edits listed before a key are in place
            // when that key fires.
            foreach (string c in commands) Launcher.Screen.Run(c);
        }

        /// <summary>
        /// The title line is always first, so this checks which panel is on top, not just that the
        /// title appears somewhere.
        /// </summary>
        private static void On(string title) { Assert.StartsWith("== " + title + " ==", Scr()); }

        private static bool WaitFor(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms) Thread.Sleep(50);
            // After waiting for the UI to go idle the condition is checked once more, and that
            // final check is what is returned.
            Device.WaitIdle();
            return done();
        }

        private static void Login(string user = "admin", string password = "1")
        {
            Device.Launch();
            // Field 2 is the operator and field 1 the password, matching the numbering on the
            // login screen; Return submits.
            Run("type 2 " + user, "type 1 " + password, "key Return");
            On("Главное меню");
        }

        /// <summary>Shows a form built here from XML on top of the current panel (that one stays under it).</summary>
        private static void Show(string xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            // Moves the reader onto the root <form> element before buildPart reads it.
            reader.MoveToContent();
            Form form = new Form();
            form.buildPart(reader);
            Device.Invoke(() => Main.setForm(form, null, false));
            // Waits for the UI so the next Scr or Val sees the new form.
            Device.WaitIdle();
        }

        private static string Png()
        {
            string path = Path.Combine(Device.DataDir, "photo.png");
            // A blank 40x30 bitmap encoded as PNG; PhotoIsSentAndShownWithNewId expects "(image
            // 40x30)" from exactly these sizes.
            using (SkiaSharp.SKBitmap bitmap = new SkiaSharp.SKBitmap(40, 30))
            using (SkiaSharp.SKData data = bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        private static string[] Photos()
        {
            string dir = Path.Combine(Device.DataDir, "files", Android.OS.Environment.DirectoryPictures);
            // An absent directory counts as no photos, so the tests can assert Empty before the
            // app has created it.
            return Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
        }

        // 1. Login

        [Fact]
        public void LoginScreenShowsFieldsAndServerFromPrefs()
        {
            Device.Launch();
            // Expected layout: the password is field 1, the operator field 2 and the server field
            // 3, followed by the two buttons.
            Assert.Equal("== Регистрация ==|Пароль|1. *[]|Оператор|2. []|Сервер|3. <WMS> of 1|4. (Вход)|5. (Отмена)", Scr());
            Assert.Equal(url, Val("servers"));
        }

        [Fact]
        public void LoginOpensMainMenuAndKeepsOperator()
        {
            Login("oper", "123");
            // A successful login stores the operator name in the same preferences file the
            // constructor wrote.
            Assert.Contains("<string name=\"UserName\">oper</string>", File.ReadAllText(PrefsFile));
            Assert.False(Dialogs());
        }

        [Fact]
        public void WrongPasswordShowsServerMessageAndStays()
        {
            Device.Launch();
            Run("type 2 admin", "type 1 2", "key Return");
            Assert.True(Printed("dialog: Внимание!: Неверное имя пользователя или пароль"));
            On("Регистрация");
            // After a rejected login the password is cleared but the operator name is kept.
            Assert.Equal("", Val("password"));
            Assert.Equal("admin", Val("user"));
        }

        [Fact]
        public void EmptyOperatorFailsAndIsNotSaved()
        {
            Device.Launch();
            Run("type 1 1", "key Return");
            Assert.True(Printed("dialog: Внимание!: Неверное имя пользователя или пароль"));
            On("Регистрация");
            // An empty operator is rejected, and no UserName key is written to the preferences.
            Assert.DoesNotContain("UserName", File.ReadAllText(PrefsFile));
        }

        // 2. Cancel

        [Fact]
        public void CancelAtLoginFinishesApp()
        {
            Device.Launch();
            Run("key F10");
            // F10 on the login screen finishes the only activity, so nothing is left on top.
            Assert.Null(Device.Top);
        }

        // 3. Main menu

        [Fact]
        public void MainMenuButtonsAndLogoffBackToLogin()
        {
            Login();
            Assert.Equal("== Главное меню ==|1. (Операции)|2. (Все поля)|3. (Мониторинг)|4. (Отбор)|5. (Фото)|6. (Настройки)|7. (Выход)", Scr());
            Run("key F10");
            On("Регистрация");
            // Logging off goes back to a single login panel rather than stacking another login
            // panel on the menu.
            Assert.Equal(1, Panels());
            Run("type 1 1", "key Return");
            On("Главное меню");
            Run("tap 7");
            On("Регистрация");
        }

        // 4. MenuForm

        [Fact]
        public void MenuFormButtonsAndSystemBack()
        {
            Login();
            Run("tap 1");
            Assert.Equal("== Операции ==|1. (F1-Приёмка)|2. (F2-Мониторинг)|3. (Назад)", Scr());
            Run("tap 1");
            On("Приёмка");
            Run("key F10");
            On("Операции");
            Run("key F10");
            On("Главное меню");
            // After backing out twice, the login panel and the main menu remain, which shows the
            // menu sits on top of the login panel.
            Assert.Equal(2, Panels());
        }

        // 5. DynamicForm

        [Fact]
        public void DynamicFormShowsEveryControlAndSendsValues()
        {
            Login();
            Run("key F2");
            string s = Scr();
            foreach (string part in new[] { "Отсканируйте ячейку|Ячейка|1. *[L0102]|Количество|2. [1.5]|Проверено|3. [x]|Дата|4. -[",
                "Склад|5. <Холодный> of 2|Принять по накладной / Проверить сроки", "A|B|C", "1-1|A1", "1-2|A2", "001|NEW|Молоко|002|DONE|Хлеб",
                "6. (Показать)|7. (Отправить)|8. (Назад)" })
                Assert.Contains(part, s);
            ListView rows = Device.Invoke(() => (ListView)Panel().getControl("ROWS").getControl());
            ListViewAdapter adapter = (ListViewAdapter)rows.Adapter;
            // Row 1 is rendered into the view recycled from row 0. The check is that the holder's
            // top text size then differs from 14.
            Assert.NotEqual(14f, Device.Invoke(() => ((ListViewHolder)adapter.GetView(1, adapter.GetView(0, null, rows), rows).Tag).topText.TextSize));
            // "tap 3" toggles the checkbox, "select 5 0" picks the first item of the list field
            // and F1 sends the values; the reply shows them read-only.
            Run("type 1 A7", "type 2 2.5", "tap 3", "select 5 0", "key F1");
            Assert.StartsWith("== Получено ==|Ячейка|1. -[A7]|Количество|2. -[2.5]|Проверено|3. -[ ]|Дата|4. -[", Scr());
            Assert.Contains("Склад|5. -<Основной> of 2|001|6. (Назад)", Scr());
            // F10 leaves the reply and returns to the entry form, whose button 6 ("Показать")
            // opens the reply form again.
            Run("key F10", "tap 6");
            On("Получено");
        }

        // 6. Keys

        [Fact]
        public void ReturnAndFKeysRunTheirActions()
        {
            Login();
            // F9 has no action on the main menu and Return does nothing there, so the menu stays
            // on top.
            Run("key F9", "key Return");
            On("Главное меню");
            Run("key F2");
            On("Приёмка");
            Run("key Return");
            On("Приёмка");
            // A form whose only action is bound to Return checks that Return runs a bound action,
            // as F-keys do.
            Show("<form label='Ввод'><actions><action code='SHOW' key='Return' label='OK'/></actions></form>");
            On("Ввод");
            Run("key Return");
            On("Получено");
        }

        // 7. Barcodes

        [Fact]
        public void ScanFillsCellStrippingPrefix()
        {
            Login();
            Run("key F2", "scan L0305");
            // The "L" prefix is stripped: "L0305" fills "0305".
            Assert.Equal("0305", Val("CELL"));
            // A code with the wrong prefix and a "READ_FAIL" read are both ignored, leaving the
            // earlier value.
            Run("scan X99", "scan LREAD_FAIL");
            Assert.Equal("0305", Val("CELL"));
            Run("scan L01\u001d10AB");
            Assert.Contains("1. *[01<GS>10AB]", Scr());
        }

        [Fact]
        public void ScanSkipsReadOnlyAndFillsListAndNumber()
        {
            Device.Launch();
            // The prefix decides which field a scan fills; RO matches any CODE39 scan but is
            // readonly, so it keeps "r".
            Show("<form label='Скан'><parameters><metadata><PARAMS>"
                + "<RO type='string' readonly='1'><bartype value='CODE39'/></RO>"
                + "<CELL type='string'><bartype value='CODE39'/><barprefix value='L'/></CELL>"
                + "<STORE type='struct'><bartype value='CODE39'/><barprefix value='S'/></STORE>"
                + "<QTY type='number'><bartype value='CODE39'/><barprefix value='N'/></QTY>"
                + "</PARAMS></metadata><data><PARAMS><RO value='r'/>"
                + "<STORE value='1'><item code='1' value='Один'/><item code='2' value='Два'/></STORE></PARAMS></data></parameters></form>");
            Run("scan L7");
            Assert.Equal(new[] { "r", "7" }, new[] { Val("RO"), Val("CELL") });
            Run("scan S2");
            Assert.Contains("<Два> of 2", Scr());
            // "9" is not an item code of STORE, so the selection stays on "2".
            Run("scan S9");
            Assert.Equal("2", Val("STORE"));
            Run("scan N12");
            Assert.Equal("12", Val("QTY"));
            // A non-numeric scan into a number field clears it to "" rather than keeping the old
            // value.
            Run("scan NX");
            Assert.Equal("", Val("QTY"));
            Assert.Equal(new[] { "r", "7" }, new[] { Val("RO"), Val("CELL") });
        }

        // 8. Timer

        [Fact]
        public void TimerFormAsksForItselfWhileOnTop()
        {
            Login();
            Run("key F3");
            On("Мониторинг");
            BasePanel first = Panel();
            // The monitoring form starts its timer on open and beeps once.
            Assert.NotNull(Timer(first));
            Assert.Equal(1, Count("sound: beep"));
            // A tick replaces the panel with a new instance of the same form. The old instance's
            // timer is then null and a second beep is logged.
            Assert.True(WaitFor(() => Panel() != first, 11500), "no timer tick within 11.5 s");
            On("Мониторинг");
            Assert.Null(Timer(first));
            Assert.Equal(2, Count("sound: beep"));
            BasePanel second = Panel();
            Run("key F10");
            On("Главное меню");
            // Leaving the form with F10 stops the current instance's timer too.
            Assert.Null(Timer(second));
        }

        [Fact]
        public void TimerStopsWhileCoveredAndRestartsOnReturn()
        {
            Login();
            // A 150 ms timer whose action opens the menu form without closing this one, so the
            // timed panel stays underneath.
            Show("<form label='Таймер'><tag><attr name='timer' value='150'/><attr name='onTimer' value='MENU'/></tag>"
                + "<actions><action code='MENU' key='F1' label='Меню' closeform='0'/></actions></form>");
            BasePanel timed = Panel();
            Assert.True(WaitFor(() => Panel() != timed, 3000));
            On("Операции");
            Assert.Null(Timer(timed));
            // 500 ms is several timer periods. The panel count stays at 4 (login, main menu, timed
            // form, menu form), which shows no tick fired while the timed form was covered.
            Thread.Sleep(500);
            Assert.Equal(4, Panels());
            Run("key F10");
            On("Таймер");
            // Returning to the timed form starts its timer again.
            Assert.NotNull(Timer(timed));
        }

        // 9. Exception handler

        [Fact]
        public void EmptyRequiredFieldShowsMessageThenReloads()
        {
            Login();
            // Only QTY (field 2) is filled. F1 fails on the required field 1 ("Короб"), shows the
            // message and reloads the form as a new panel that keeps QTY = "3".
            Run("key F4", "type 2 3");
            BasePanel before = Panel();
            Run("key F1");
            Assert.True(Printed("dialog: Внимание!: Заполните поле: Короб"));
            On("Отбор");
            Assert.NotSame(before, Panel());
            Assert.Equal("3", Val("QTY"));
            Run("type 1 B1", "key F1");
            On("Главное меню");
        }

        [Fact]
        public void HandlerWithoutMessageOnlyRunsItsAction()
        {
            Login();
            // The handler maps the "UNKNOWN" error to the MENU action with showmessage 0. Running
            // the undefined action NOPE therefore opens the menu and logs no dialog.
            Show("<form label='Ошибка'><tag><attr name='exceptionhandler' code='UNKNOWN' actioncode='MENU' showmessage='0'/></tag>"
                + "<actions><action code='NOPE' key='F1' label='Нет'/></actions></form>");
            Run("key F1");
            On("Операции");
            Assert.False(Dialogs());
            // The same form without a handler shows the server's message and stays on top.
            Show("<form label='Ошибка'><actions><action code='NOPE' key='F1' label='Нет'/></actions></form>");
            Run("key F1");
            Assert.True(Printed("dialog: Внимание!: Неизвестная операция: NOPE"));
            On("Ошибка");
        }

        // 10. ImageForm

        [Fact]
        public void PhotoIsSentAndShownWithNewId()
        {
            Login();
            Run("key F5");
            On("Фото");
            // F11 starts a capture; "camera <path>" hands back the PNG as the photo.
            Run("key F11", "camera " + Png());
            On("Фото сохранено");
            Assert.Contains("(image 40x30)", Scr());
            Assert.Matches("^[1-9][0-9]*$", Val("ID"));
            // The capture file in the pictures folder is gone once the photo is sent.
            Assert.Empty(Photos());
        }

        [Fact]
        public void NoCameraIsToldAndCancelSendsNothing()
        {
            Login();
            Run("key F5");
            Device.HasCamera = false;
            Run("key F11");
            Assert.True(Printed("toast: Камера не обнаружена."));
            // With no camera, F11 only shows a toast and starts no capture, so a "camera" reply
            // has nothing to answer and throws.
            Assert.Throws<InvalidOperationException>(() => Run("camera"));
            Device.HasCamera = true;
            BasePanel panel = Panel();
            Run("key F11");
            // With a camera, F11 creates exactly one capture file before any reply.
            Assert.Single(Photos());
            // "camera" with no path cancels. The same panel stays with no image, and the capture
            // file is removed.
            Run("camera");
            On("Фото");
            Assert.Same(panel, Panel());
            Assert.DoesNotContain("(image", Scr());
            Assert.Empty(Photos());
        }

        [Fact]
        public void PhotoFormWithoutIdSaysSo()
        {
            Device.Launch();
            // An ImageForm with an image parameter but no ID parameter reports the missing ID in a
            // toast and leaves no capture file behind.
            Show("<form label='Без номера'><tag><attr name='class' value='ImageForm'/></tag>"
                + "<parameters><metadata><PARAMS><IMAGE type='image'/></PARAMS></metadata></parameters></form>");
            Run("key F11", "camera " + Png());
            Assert.True(Printed("toast: Параметр ImageId с кодом ID отсутсвует в форме."));
            On("Без номера");
            Assert.Empty(Photos());
        }

        // 11. SettingsForm

        [Fact]
        public void SettingsCancelWritesNothingAndSaveWrites()
        {
            Login();
            ISharedPreferences wms = Application.Context.GetSharedPreferences("WMSURI", FileCreationMode.Private);
            Run("key F6");
            Assert.Equal("== Настройки ==|Имя|1. *[]|Url|2. []|Enable BlueTooth|3. [ ]|4. (Сохранить)|5. (Отмена)", Scr());
            // F11 cancels settings, so Name is still unset in the "WMSURI" preferences.
            Run("type 1 Склад", "key F11");
            On("Главное меню");
            Assert.Null(wms.GetString("Name", null));
            // Saving writes Name, LoginString and BlueTooth to WMSURI.xml, and reopening the form
            // shows the stored values.
            Run("key F6", "type 1 Склад", "type 2 http://x/app/login", "tap 3", "tap 4");
            On("Главное меню");
            Assert.Equal(new object[] { "Склад", "http://x/app/login", true },
                new object[] { wms.GetString("Name", null), wms.GetString("LoginString", null), wms.GetBoolean("BlueTooth", false) });
            Assert.Contains("BlueTooth", File.ReadAllText(Path.Combine(Device.DataDir, "shared_prefs", "WMSURI.xml")));
            Run("key F6");
            Assert.Contains("1. *[Склад]|Url|2. [http://x/app/login]|Enable BlueTooth|3. [x]", Scr());
        }

        // 12. Preferences

        [Fact]
        public void PreferencesShowVersionAndFollowEdits()
        {
            Device.Launch();
            // The preferences screen shows each value as a summary line above its editor.
            Run("menu preferences");
            string s = Scr();
            Assert.Contains("Версия|1.0 (1)", s);
            Assert.Contains("Адрес сервера|" + url + "|1. [" + url + "]", s);
            Assert.Contains("Скрыть строку состояния|Нет|5. [ ]", s);
            // The summaries follow the edits at once ("Нет" becomes "Да"), and the server address
            // is written to the default preferences file.
            Run("type 1 http://new/app/login", "tap 5");
            s = Scr();
            Assert.Contains("Адрес сервера|http://new/app/login|1. [http://new/app/login]", s);
            Assert.Contains("Скрыть строку состояния|Да|5. [x]", s);
            Assert.Contains("http://new/app/login", File.ReadAllText(PrefsFile));
            Run("back");
            On("Регистрация");
        }

        // Rules

        [Fact]
        public void CloseFormOffKeepsPanelUnderDefaultClosesIt()
        {
            Login();
            // F1 on the entry form opens the reply on top, giving 4 panels. F10 returns to the
            // entry form with "A9" still typed, and a second F10 closes it back to 2 panels.
            Run("key F2", "type 1 A9", "key F1");
            On("Получено");
            Assert.Equal(4, Panels());
            Run("key F10");
            On("Приёмка");
            Assert.Equal("A9", Val("CELL"));
            Assert.Equal(3, Panels());
            Run("key F10");
            On("Главное меню");
            Assert.Equal(2, Panels());
        }

        [Fact]
        public void NumberBoxFiltersInputAndGivesInvariantValue()
        {
            Device.Launch();
            Show("<form label='Числа'><parameters><metadata><PARAMS><Q type='number' precision='2' maxscale='5'/><Z type='number'/></PARAMS></metadata></parameters></form>");
            string sep = Device.Invoke(() => System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            // Here, with precision 2 and maxscale 5, the box keeps at most three integer digits
            // and two decimals: "12345" shows "123" and "1.234" shows "1,23" or "1.23" depending
            // on the culture's separator.
            Run("type 1 12345");
            Assert.Equal("123", Text("Q"));
            // A second separator is dropped, so "1.2.3" becomes "1" + sep + "23".
            Run("type 1 1.2.3");
            Assert.Equal("1" + sep + "23", Text("Q"));
            Run("type 1 1.234");
            Assert.Equal("1" + sep + "23", Text("Q"));
            // The minus sign is dropped while AllowNegative is off.
            Run("type 1 -5");
            Assert.Equal("5", Text("Q"));
            // A comma is also taken as the separator. Text uses the current culture, while Val
            // returns invariant "2.5".
            Run("type 1 2,5");
            Assert.Equal(new[] { "2" + sep + "5", "2.5" }, new[] { Text("Q"), Val("Q") });
            // Z has no precision, so the separator is dropped and "3.5" becomes "35".
            Run("type 2 3.5");
            Assert.Equal("35", Text("Z"));
            NumberBox box = Device.Invoke(() => (NumberBox)Main.getCurrentPanel().getControl("Q").getControl());
            Device.Invoke(() => box.AllowNegative = true);
            Run("type 1 -5");
            Assert.Equal("-5", Val("Q"));
            // Setting Value updates Text and NumberValue together; setting null clears all three
            // to empty or null.
            Device.Invoke(() => box.Value = 3.25m);
            Assert.Equal(new[] { "3" + sep + "25", "3.25", "3.25" }, new[] { box.Text, box.NumberValue.ToStringInvariant(), Val("Q") });
            Device.Invoke(() => box.Value = null);
            Assert.Equal(new object[] { "", null, "" }, new object[] { box.Text, box.NumberValue, Val("Q") });
            // ParseInvariant returns null for text that is not a number and for null input.
            Assert.Equal(1.5m, RefNumber.ParseInvariant("1.5").Value);
            Assert.Null(RefNumber.ParseInvariant("x"));
            Assert.Null(RefNumber.ParseInvariant(null));
        }
    }
}
