/*
 * UI tests for the serial number reader window. The Reader helper keeps one background STA thread
 * with a message loop and runs each test's steps on it through Invoke, so the window's handlers
 * execute as they would in the program. Click calls a private handler by reflection while a timer
 * closes any message box it opens and returns that box's text. ReaderTests cover the window with
 * no service, and ReaderWithServiceTests set the scanner state through the ManagementService
 * fixture.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the reader window's own handlers on one window thread with a running message loop,
    /// as in the program; a message box it shows is read and closed.
    /// </summary>
    static class Reader
    {
        private static readonly Control ui;

        static Reader()
        {
            // The constructor waits on this event so that ui is assigned only after the control
            // exists on the window thread.
            var ready = new System.Threading.ManualResetEvent(false);
            Control created = null;
            var thread = new System.Threading.Thread(() =>
            {
                created = new Control();
                // CreateControl creates the window handle, which Invoke needs, and binds the
                // control to this thread.
                created.CreateControl();
                ready.Set();
                // Application.Run keeps this thread pumping messages for the rest of the process;
                // IsBackground lets the process end without stopping it first.
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            ui = created;
        }

        public static void Run(Action<SerialNumberReader.SerialNumberReader> steps)
        {
            Exception failure = null;
            // Invoke blocks until the steps finish on the window thread. An exception there is
            // caught, then rethrown wrapped on the test thread so xUnit reports it.
            ui.Invoke(new Action(() =>
            {
                try
                {
                    // Each run gets a fresh window, shown first and disposed when the steps end.
                    using (var form = new SerialNumberReader.SerialNumberReader())
                    {
                        form.Show();
                        steps(form);
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            }));
            if (failure != null)
                throw new Exception("Reader test failed", failure);
        }

        public static string Click(Form form, string handler)
        {
            string shown = null;
            // This is the Windows Forms timer, so it ticks on the window thread and keeps ticking
            // inside the modal loop of a message box the handler shows.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Any open form other than the reader counts as the message box, and its private
                // msgbox_text field holds the text it shows; if several are open, the last one
                // read wins.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    shown = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                    open.Close();
                }
            };
            timer.Start();
            // The handler is called directly with the form as sender; the call returns only after
            // the timer has closed any message box it showed.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            timer.Stop();
            // null when the handler showed no message box.
            return shown;
        }

        public static string Box(Form form)
        {
            // Single throws unless the window has exactly one TextBox.
            return form.Controls.OfType<TextBox>().Single().Text;
        }

        /// <summary>A text of the window's own string table.</summary>
        public static string Text(string name)
        {
            // Looks up the static method by name on Text.StringTable in the reader's assembly, so
            // the expected texts follow that table.
            return (string)typeof(SerialNumberReader.SerialNumberReader).Assembly.GetType("Text.StringTable").GetMethod(name, BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }
    }

    public class ReaderTests
    {
        [Fact]
        public void WindowOpensWithIconLabelsAndButtons()
        {
            Reader.Run(form =>
            {
                Assert.NotNull(form.Icon);
                Assert.False(string.IsNullOrEmpty(form.Text));
                // Five labels with text and two enabled buttons with text are expected.
                Assert.Equal(5, form.Controls.OfType<Label>().Count(l => l.Text.Length > 0));
                Assert.Equal(2, form.Controls.OfType<Button>().Count(b => b.Enabled && b.Text.Length > 0));
                Assert.Equal("", Reader.Box(form));
            });
        }

        [Fact]
        public void WithoutTheServiceTheNoResponseMessageShows()
        {
            Reader.Run(form =>
            {
                Assert.Equal(Reader.Text("GetNoResponseText"), Reader.Click(form, "btnRead_Click"));
                Assert.Equal("", Reader.Box(form));
            });
        }

        [Fact]
        public void EmptyBoxIsNotCopied()
        {
            Reader.Run(form =>
            {
                // The clipboard is seeded so the test can show that copying an empty box leaves it
                // unchanged.
                Clipboard.SetText("before");
                Assert.Equal(Reader.Text("GetNothingToCopyText"), Reader.Click(form, "btnCopyiButton_Click"));
                Assert.Equal("before", Clipboard.GetText());
            });
        }
    }

    public class ReaderWithServiceTests : IClassFixture<ManagementService>
    {
        public ReaderWithServiceTests(ManagementService service)
        {
            // xUnit runs this constructor before every test of the class, so each test starts with
            // the scanner attached and serial PBSIM0001 detected, even after the unplugged test.
            ManagementService.Scanner(true, "PBSIM0001");
            Assert.True(ManagementService.Detected("PBSIM0001"));
        }

        [Fact]
        public void SerialIsReadAndCopied()
        {
            Reader.Run(form =>
            {
                // Every read releases its connection, so a third one answers as the first did.
                for (int read = 0; read < 3; read++)
                {
                    Assert.Null(Reader.Click(form, "btnRead_Click"));
                    // The box shows the model, then the string table's separator, then the serial.
                    Assert.Equal("PB510" + Reader.Text("GetSerialSeparator") + "PBSIM0001", Reader.Box(form));
                }
                Assert.Null(Reader.Click(form, "btnCopyiButton_Click"));
                Assert.Equal(Reader.Box(form), Clipboard.GetText());
            });
        }

        [Fact]
        public void UnpluggedScannerShowsTheServiceMessage()
        {
            ManagementService.Scanner(false, "PBSIM0001");
            // Once the scanner is set unplugged, Detected is asked about an empty serial.
            Assert.True(ManagementService.Detected(""));
            Reader.Run(form =>
            {
                Assert.Equal("Scanner not connected, please connect the scanner", Reader.Click(form, "btnRead_Click"));
                Assert.Equal("", Reader.Box(form));
            });
        }
    }
}
