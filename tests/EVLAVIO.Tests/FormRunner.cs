using EvlaVioEasyConfig;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace EVLAVIO.Tests
{
    // Lance le programme par Program.Main, sur son propre fil d'interface ; ferme les MessageBox et garde leurs textes
    public class FormRunner : IDisposable
    {
        /// <summary>
        /// Set on the UI thread by the runner timer once Main has created the form. It stays null
        /// until then, and stays null if Main never shows one.
        /// </summary>
        public Form1 Form;
        /// <summary>
        /// Set when Main throws, then rethrown by Dispose so the test fails with the error from
        /// Main.
        /// </summary>
        Exception mainError;
        public readonly List<string> Messages = new List<string>();
        readonly Thread thread;
        /// <summary>
        /// Do fills this from the test thread; only the runner timer empties it, on the UI thread.
        /// </summary>
        readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

        public FormRunner()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                // deux minuteries : une MessageBox ouverte par une action n'empêche pas de la fermer
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 50 }, runner = new System.Windows.Forms.Timer { Interval = 20 };
                closer.Tick += (s, e) => CloseMessageBoxes();
                runner.Tick += (s, e) =>
                {
                    Form = Form ?? Application.OpenForms.OfType<Form1>().FirstOrDefault();
                    if (Form != null && Form.Visible) // Shown a déjà eu lieu : Show le lève avant la boucle de messages
                        shown.Set();
                    // pas dans un Application.DoEvents de Form1 : une fermeture y perdrait la fin de sa boucle de messages
                    if (new StackTrace().GetFrames().Any(f => f.GetMethod().Name == "DoEvents"))
                        return;
                    Action action;
                    while (actions.TryDequeue(out action))
                        action();
                };
                closer.Start();
                runner.Start();
                // Blocks until Main returns. shown is set afterwards as well, so the constructor
                // does not wait the full 30 s for a form that never appears.
                try { typeof(Form1).Assembly.EntryPoint.Invoke(null, null); }
                catch (TargetInvocationException e) { mainError = e.InnerException; }
                closer.Stop();
                runner.Stop();
                shown.Set();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true; // une fenêtre restée ouverte ne retient pas l'hôte de test
            thread.Start();
            // Returns after 30 s even if nothing was signalled; Form may then still be null.
            shown.WaitOne(30000);
        }

        void CloseMessageBoxes()
        {
            // ToList comes first because closing a box changes Application.OpenForms while it is
            // walked. The box type and its text field are looked up by private name; if the field
            // is missing, GetValue is called on null and throws.
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                lock (Messages)
                    Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
            }
        }

        public T Control<T>(string name)
        {
            // Reads a private field of Form1 by name, and a wrong name throws
            // NullReferenceException. Only this field read runs on the calling thread.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public JalteVik.EVLAVIO_Device Device { get { return Form == null ? null : Control<JalteVik.EVLAVIO_Device>("device"); } }

        // sur le fil de l'interface, depuis sa boucle de messages comme un clic de l'utilisateur
        // (Invoke y porterait la culture du fil de test)
        public T Do<T>(Func<T> action)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            actions.Enqueue(() =>
            {
                try { result = action(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            // Polling lets a UI thread that has ended (Main returned) stop the wait with
            // ObjectDisposedException instead of hanging.
            while (!done.WaitOne(100))
                if (!thread.IsAlive)
                    throw new ObjectDisposedException("Form1");
            if (error != null)
                throw error;
            return result;
        }
        public void Do(Action action)
        {
            Do(() => { action(); return true; });
        }

        public void Commit(ComboBox combo, object item)
        {
            Do(() =>
            {
                // Setting SelectedItem alone does not raise SelectionChangeCommitted, which is the
                // event a user's choice raises.
                combo.SelectedItem = item;
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
            });
        }

        public void Click(Control control)
        {
            // Raises Click directly, with no mouse input.
            Do(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty }));
        }

        public bool WaitFor(Func<bool> condition)
        {
            // Up to about 10 s: 100 tries 100 ms apart, and each try runs on the UI thread.
            for (int i = 0; i < 100; i++)
            {
                if (Do(condition))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            try { Do(() => Form.Close()); }
            catch (ObjectDisposedException) { } // déjà fermée
            // If Main has not ended after 10 s the test goes on; the thread is background, so it
            // does not keep the host alive.
            thread.Join(10000);
            if (mainError != null)
                throw mainError;
        }
    }
}
