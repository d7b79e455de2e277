/*
 * Drives the real program end to end with xUnit. Each test seeds URLMast through module, starts
 * the app through its own entry point on one STA worker thread, and scripts the MDI children by
 * finding controls by name and clicking them. Start hooks Application.Idle to run the script once
 * the main window is up, and then closes that window so Main returns. Answer dismisses message
 * boxes from a timer, because each box blocks the call that showed it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using StreamTest.KodiService;
using Xunit;

namespace StreamTest.Tests
{
    public class JobTests
    {
        // Mono's WinForms hands background work back to the first thread that ran a form, so every test runs on this one.
        static readonly BlockingCollection<Action> ui = new BlockingCollection<Action>();

        static JobTests()
        {
            // The thread takes queued jobs one at a time for the whole run. IsBackground lets the
            // process exit while the thread waits on the empty queue.
            Thread thread = new Thread(() => { foreach (Action job in ui.GetConsumingEnumerable()) job(); }) { IsBackground = true };
            // WinForms needs a single-threaded apartment, and the state has to be set before the
            // thread starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        // Starts the program through its own Main and runs the script in its main window.
        static void Start(Action<Form> script)
        {
            // error and done carry the outcome from the UI thread back to the test thread that
            // waits below.
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            ui.Add(() =>
            {
                // The handler is declared before it is assigned so it can unsubscribe itself.
                // Without that, the script would run again on every idle.
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    Form main = Application.OpenForms.Cast<Form>().First(f => f.IsMdiContainer);
                    try { script(main); }
                    catch (Exception ex) { error = ex; }
                    // Closing the main window ends Application.Run, so the Invoke below returns.
                    // This runs even when the script threw.
                    main.Close();
                };
                Application.Idle += idle;
                // Runs the parameterless Main just as a normal start would, and blocks until the
                // message loop ends.
                try { typeof(frmUpdate).Assembly.EntryPoint.Invoke(null, null); }
                catch (Exception ex) { error = ex; }
                done.Set();
            });
            done.WaitOne();
            // Wrapping keeps the exception from the UI thread, with its stack, as the inner
            // exception.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        static void WaitFor(Func<bool> done)
        {
            // Each wait fails after 20 seconds instead of hanging the run.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                // The wait runs on the UI thread itself, so DoEvents is what lets timers, grid
                // binding and new forms make progress.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Runs act, answers the MessageBoxes that show up with the given buttons in turn, and returns their texts.
        static string[] Answer(Action act, params string[] buttons)
        {
            List<string> texts = new List<string>();
            Form answered = null;
            // A WinForms timer ticks on the UI thread, through the message loop that a shown
            // MessageBox keeps running while act is blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Mono's box is found by its class name. Skipping the box just answered keeps a
                // box that is still closing from being answered twice.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f != answered);
                // Once every given button has been used, later boxes are left open.
                if (box == null || texts.Count == buttons.Length)
                    return;
                answered = box;
                // The message text comes from a private field of Mono's box form, read by
                // reflection.
                texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                // The button is chosen by its text. For example, after the second text is recorded
                // texts.Count is 2, so buttons[1] is clicked.
                box.Controls.OfType<Button>().First(b => b.Text == buttons[texts.Count - 1]).PerformClick();
            };
            timer.Start();
            act();
            // act can return before its last box appears, so the wait keeps pumping until every
            // button has been used.
            WaitFor(() => texts.Count == buttons.Length);
            timer.Dispose();
            return texts.ToArray();
        }

        static T Child<T>(Form main) where T : Form
        {
            WaitFor(() => main.MdiChildren.OfType<T>().Any());
            // Single fails if two children of the same type are open at once.
            return main.MdiChildren.OfType<T>().Single();
        }

        static T Get<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too, and fails unless exactly one control has this name.
            return (T)form.Controls.Find(name, true).Single();
        }

        // The list on screen once it holds the given number of rows.
        static DataGridView Listed(Form main, int rows)
        {
            DataGridView grid = Get<DataGridView>(Child<frmUpdate>(main), "dataGridView1");
            // The wait also requires a URLName column, so a grid that has the right row count
            // without that column does not pass.
            WaitFor(() => grid.Rows.Count == rows && grid.Columns.Contains("URLName"));
            return grid;
        }

        static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        static void SignIn(Form main, string password)
        {
            Click(Child<frmUpdate>(main), "btAdmin");
            Get<TextBox>(Child<frmpass>(main), "txtpass").Text = password;
            Click(Child<frmpass>(main), "btlogin");
        }

        static DataTable Table()
        {
            // Ordering by id keeps rows in insertion order, so Rows[2] is the third row inserted.
            return module.Query("Select URLName, URL from URLMast order by id");
        }

        static void Seed()
        {
            // Each test using this starts from exactly two rows, First before Second.
            module.NonQuery("delete from URLMast");
            module.NonQuery("insert into URLMast (URLName, URL) values ('First', 'http://first.example/')");
            module.NonQuery("insert into URLMast (URLName, URL) values ('Second', 'http://second.example/')");
        }

        // Runs act while the table can't be reached, so that every statement on it fails.
        static void WithoutTable(Action act)
        {
            // While renamed, any SQL naming URLMast fails with a no such table error. The finally
            // block restores the name even when act fails.
            module.NonQuery("alter table URLMast rename to URLGone");
            try { act(); }
            finally { module.NonQuery("alter table URLGone rename to URLMast"); }
        }

        [Fact]
        public void Start_OpensTheListInsideTheMainWindow()
        {
            Start(main => Assert.IsType<frmUpdate>(main.MdiChildren.Single()));
        }

        [Fact]
        public void List_ShowsEveryRowOfTheTable_OrTellsWhyNot()
        {
            Seed();
            Start(main =>
            {
                DataGridView grid = Listed(main, 2);
                Assert.Equal(new[] { "First", "Second" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()));
                Assert.Equal(100, Get<ProgressBar>(grid.FindForm(), "progressBar1").Value);
                Assert.False(Get<Button>(grid.FindForm(), "btupdate").Visible);

                // Going to the password form and back opens a fresh list. With the table gone, its
                // load reports the database error in the first box.
                WithoutTable(() => Assert.Contains("no such table", Answer(() =>
                {
                    Click(grid.FindForm(), "btAdmin");
                    Click(Child<frmpass>(main), "btback");
                }, "OK")[0]));
            });
        }

        [Fact]
        public void ClickOnARow_StartsTheDefaultBrowserWithThatRowsUrl()
        {
            Seed();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the build output until it finds a directory that contains stubs.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string log = Path.GetTempFileName();
            Environment.CurrentDirectory = root;
            // The browser started for a URL is looked up in the stub registry. The assertions
            // below expect every started URL to appear as one line in the BROWSER_LOG file.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "stubs", "registry"));
            Environment.SetEnvironmentVariable("BROWSER_LOG", log);
            Start(main =>
            {
                DataGridView grid = Listed(main, 2);
                MethodInfo cellClick = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
                // OnCellClick is protected, so it is called by reflection. The arguments are
                // column 1 and row 1, the Second row.
                cellClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(1, 1) });
                WaitFor(() => File.ReadAllLines(log).Length == 1);
                // Column 2 of row 0 comes next, so the log should read Second and then First.
                cellClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(2, 0) });
                WaitFor(() => File.ReadAllLines(log).Length == 2);
            });
            Assert.Equal(new[] { "http://second.example/", "http://first.example/" }, File.ReadAllLines(log));
        }

        [Fact]
        public void SignIn_WrongPasswordStays_RightPasswordShowsTheAdminButtons()
        {
            Seed();
            Start(main =>
            {
                Assert.Equal(new[] { "Wrong password!" }, Answer(() => SignIn(main, "not the password"), "OK"));
                // A wrong password leaves the password form open and no list.
                Assert.Empty(main.MdiChildren.OfType<frmUpdate>());
                Click(Child<frmpass>(main), "btback");
                Assert.False(Get<Button>(Child<frmUpdate>(main), "btdelete").Visible);

                SignIn(main, ConfigurationManager.AppSettings["AdminPassword"]);
                Form list = Listed(main, 2).FindForm();
                Assert.Empty(main.MdiChildren.OfType<frmpass>());
                Assert.True(new[] { "btupdate", "btdelete", "btaddchannel" }.All(b => Get<Button>(list, b).Visible));
            });
        }

        [Fact]
        public void AddLink_StoresItAndShowsIt_AnEmptyFieldStoresNothing()
        {
            Seed();
            Start(main =>
            {
                SignIn(main, ConfigurationManager.AppSettings["AdminPassword"]);
                Click(Listed(main, 2).FindForm(), "btaddchannel");
                Form add = Child<frmAddChanel>(main);
                // The apostrophe here and the quotes in the URL below check that text is stored
                // verbatim.
                Get<TextBox>(add, "txtname").Text = "It's new";
                Assert.Equal(new[] { "Please enter the name and the URL." }, Answer(() => Click(add, "btsave"), "OK"));
                // The refused save leaves the table at two rows.
                Assert.Equal(2, Table().Rows.Count);

                Get<TextBox>(add, "txturl").Text = "http://new.example/?a='1'";
                Assert.Equal(new[] { "Record Saved Successfully !!!" }, Answer(() => Click(add, "btsave"), "OK"));
                DataRow added = Table().Rows[2];
                Assert.Equal(new object[] { "It's new", "http://new.example/?a='1'" }, added.ItemArray);
                Assert.Equal("It's new", Listed(main, 3).Rows[2].Cells[1].Value);
            });
        }

        [Fact]
        public void Update_WritesEditedCellsBack_OrTellsWhyNot()
        {
            Seed();
            Start(main =>
            {
                SignIn(main, ConfigurationManager.AppSettings["AdminPassword"]);
                DataGridView grid = Listed(main, 2);
                grid.Rows[1].Cells[1].Value = "Second's name";
                // Yes confirms the update and OK dismisses the result. Both box texts are returned
                // in order.
                Assert.Equal(new[] { "Are you want to update the record", "Data updated." }, Answer(() => Click(grid.FindForm(), "btupdate"), "Yes", "OK"));
                Assert.Equal(new[] { "First", "Second's name" }, Table().Rows.Cast<DataRow>().Select(r => r[0]));

                // With the table gone, the second box shows the database error text.
                WithoutTable(() => Assert.Contains("no such table", Answer(() => Click(grid.FindForm(), "btupdate"), "Yes", "OK")[1]));
            });
        }

        [Fact]
        public void Delete_RemovesTheSelectedRowFromTableAndList()
        {
            Seed();
            Start(main =>
            {
                SignIn(main, ConfigurationManager.AppSettings["AdminPassword"]);
                DataGridView grid = Listed(main, 2);
                // Making a cell of row 0 current selects First as the row to delete.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                Assert.Equal(new[] { "Are you want to delete this record", "Record Deleted Successfully !!!" }, Answer(() => Click(grid.FindForm(), "btdelete"), "Yes", "OK"));
                Assert.Equal(new[] { "Second" }, Table().Rows.Cast<DataRow>().Select(r => r[0]));
                Assert.Equal(new[] { "Second" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            });
        }

        [Fact]
        public void ServiceContract_MakesAWcfChannel()
        {
            // Creating a channel makes no call, so nothing needs to listen on port 1. The test
            // only checks that ChannelFactory accepts the contract type.
            ChannelFactory<CustomwizServiceSoap> factory = new ChannelFactory<CustomwizServiceSoap>(new BasicHttpBinding(), "http://localhost:1/");
            Assert.NotNull(factory.CreateChannel());
        }
    }
}
