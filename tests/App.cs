using System;
using System.Linq;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActiveXClient.Tests
{
    /// <summary>The program as it runs: the stub service, and the main window on its own UI thread.</summary>
    public static class App
    {
        public static readonly ActiveXServer Server;

        static App()
        {
            Service.Program.Start(9999);
            ManualResetEvent loaded = new ManualResetEvent(false);
            ActiveXServer server = null;
            Thread ui = new Thread(() =>
            {
                server = new ActiveXServer();
                // Waiting for Shown guarantees the window handle exists before any test calls
                // Invoke on it.
                server.Shown += (sender, e) => loaded.Set();
                Application.Run(server);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            loaded.WaitOne();
            Server = server;
        }

        /// <summary>
        /// Invoke runs the delegate on the UI thread and blocks until it returns; the boxed result
        /// is cast back to T.
        /// </summary>
        public static T Ui<T>(Func<T> func) => (T)Server.Invoke(func);

        public static void Ui(Action action) => Server.Invoke(action);

        /// <summary>Waits until the UI thread sees what the check looks for.</summary>
        public static T Wait<T>(Func<T> check) where T : class
        {
            // Polls up to 100 times at 100 ms intervals, about ten seconds, then throws
            // TimeoutException.
            for (int i = 0; i < 100; i++)
            {
                T found = Ui(check);
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException();
        }

        public static T NewForm<T>(Action<Page> send, out Page page) where T : Form
        {
            // Counting existing forms of the type first lets Skip pick only a form that this
            // message opened, not one left over from an earlier test.
            int before = Ui(() => Application.OpenForms.OfType<T>().Count());
            page = new Page();
            send(page);
            return Wait(() => Application.OpenForms.OfType<T>().Skip(before).FirstOrDefault());
        }

        /// <summary>
        /// Searches all descendants; Single throws if no control or several controls have the name.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        public static string Text(Control parent, string name) => Ui(() => Find<Control>(parent, name).Text);

        public static string Log() => Text(Server, "LogText");

        /// <summary>Clicks a button whose handler may show message boxes; answers each with the button named, returns their texts.</summary>
        public static string[] Click(Form form, string buttonName, params string[] answers)
        {
            // BeginInvoke queues the click instead of running it inside Invoke, so a message box
            // that the handler shows does not block this thread; the answers are then given in
            // order.
            Ui(() => form.BeginInvoke(new Action(Find<Button>(form, buttonName).PerformClick)));
            return answers.Select(Answer).ToArray();
        }

        public static Form Dialog(string typeName) => Wait(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible));

        /// <summary>Answers the message box that may follow, such as the one that opening a file gives where no desktop opens it.</summary>
        public static void DismissDialog()
        {
            // Looks for up to about three seconds and returns quietly if no box appears.
            for (int i = 0; i < 30; i++, Thread.Sleep(100))
                if (Ui(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm" && f.Visible)))
                {
                    Answer("OK");
                    return;
                }
        }

        public static string Answer(string button)
        {
            Form box = Dialog("MessageBoxForm");
            return Ui(() =>
            {
                // msgbox_text is a private field of the message box form, so its name must match
                // the WinForms implementation in use.
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
                return text;
            });
        }
    }

    /// <summary>A web page's side of the socket.</summary>
    public class Page : IDisposable
    {
        public readonly ClientWebSocket Socket = new ClientWebSocket();

        public Page()
        {
            Socket.ConnectAsync(new Uri("ws://127.0.0.1:8181"), CancellationToken.None).Wait();
        }

        public void Send(string message)
        {
            Socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        public string Receive()
        {
            // Fragments are appended until EndOfMessage, up to 1 MiB in all; each receive is
            // cancelled after 10 seconds.
            byte[] buffer = new byte[1 << 20];
            int count = 0;
            WebSocketReceiveResult result;
            do
            {
                result = Socket.ReceiveAsync(new ArraySegment<byte>(buffer, count, buffer.Length - count), new CancellationTokenSource(10000).Token).Result;
                count += result.Count;
            } while (!result.EndOfMessage);
            return Encoding.UTF8.GetString(buffer, 0, count);
        }

        public void Dispose() => Socket.Dispose();
    }
}
