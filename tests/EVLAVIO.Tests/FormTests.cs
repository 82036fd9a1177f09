/*
 * Runs Form1 in the ways a user would and checks what ends up on screen, on the reader objects and
 * in the message boxes. Each test opens a FormRunner and reads the form's private controls by
 * field name, always on the UI thread through Do. It drives the controls by setting values, by
 * Commit or by Click. ReaderStub instances created before the runner are present when the form
 * starts; one plugged inside the runner is found later, so the test polls with WaitFor. Message
 * box texts are gathered in ui.Messages and checked after the actions that raise them.
 */
using EvlaVioEasyConfig;
using MelvariaAPI;
using Microsoft.Win32;
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Xunit;

namespace EVLAVIO.Tests
{
    // Une courte vérification par usage de l'écran : Form1 comme Main la crée, sous Xvfb, contre le lecteur de remplacement
    public class FormTests
    {
        /// <summary>
        /// Default serial port shared by most readers; the two-reader case gives its second reader
        /// another port so both can exist together.
        /// </summary>
        const string Port = "/dev/ttyACM6";

        /// <summary>
        /// Every test wraps the result in using, and the end of that using is what unplugs the
        /// reader, as the reconnect test shows.
        /// </summary>
        static ReaderStub Plug(string options = "", string serial = "FORM0001", string port = Port)
        {
            return new ReaderStub(port, serial, options);
        }

        [Fact]
        public void OpensInFrenchWithPlaceholders()
        {
            using (FormRunner ui = new FormRunner())
            {
                // No reader is plugged here, so every label keeps the placeholder text the form
                // starts with.
                Assert.Equal("Name_", ui.Do(() => ui.Control<Label>("txtName").Text));
                Assert.Equal("PN_", ui.Do(() => ui.Control<Label>("txtPn").Text));
                Assert.Equal("SN_", ui.Do(() => ui.Control<Label>("txtSn").Text));
                Assert.Equal("VXX.XX", ui.Do(() => ui.Control<Label>("txtFimwVersion").Text));
                Assert.Equal("Configuration EVLAVIO", ui.Do(() => ui.Control<Label>("Title").Text));
                Assert.Equal("Sauvegarder les paramètres", ui.Do(() => ui.Control<Button>("btnSave").Text));
                Assert.Equal("Lecture unique", ui.Do(() => ui.Control<ComboBox>("selModeRFID").Text));

                // repeint en partie (une fenêtre passée dessus) : le cadre du panneau reste à son bord
                Panel info = ui.Control<Panel>("panelInfo");
                // The bitmap has the panel's full size, so a pixel at its right edge lies on the
                // border the handler draws.
                using (Bitmap bitmap = new Bitmap(info.Width, info.Height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // The paint handler is called directly with a clip rectangle of only 40 by 40
                    // in the top-left corner. The pixel checked next lies far outside that
                    // rectangle, so it passes only if the border is drawn at the panel's edge
                    // whatever area is being repainted.
                    ui.Do(() => typeof(Form1).GetMethod("panelInfo_Paint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ui.Form, new object[] { info, new PaintEventArgs(graphics, new Rectangle(0, 0, 40, 40)) }));
                    Assert.Equal(Color.FromArgb(27, 130, 197).ToArgb(), bitmap.GetPixel(info.Width - 2, info.Height / 2).ToArgb());
                }
            }
        }

        [Fact]
        public void ShowsTheReaderAndLoadsEverySetting()
        {
            string settings = Path.GetTempFileName();
            // One "key=value" line per setting, with hexadecimal values, as the assertions below
            // read them: 14 gives power 20 and 07D0 gives a timeout of 2000.
            File.WriteAllLines(settings, new[] { "GetKeyboardEmulatorPrefixRfid=5B52", "GetEpcC1G2RFPower=14", "Get=07D0", "GetRFIDButtonMode=01", "GetKeyboardEmulatorEndingString=02",
                "GetBarcodeButtonMode=03", "GetKeyboardEmulatorFormat=01", "GetKeyboardEmulatorReadMode=01", "GetKeyboardEmulatorPartialEPCStart=04", "GetKeyboardEmulatorEncoding=01", "GetKeyboardEmulatorReverseCapsLock=01" });
            // The reader exists before the runner starts, so the form finds it at startup. Because
            // of the using order, the form closes before the reader goes away.
            using (new ReaderStub(Port, "FORM0001", "", settings))
            using (FormRunner ui = new FormRunner())
            {
                // Name, part number, serial and firmware come from the reader. The V1.32 firmware
                // here is the one the reverse-caps-lock test relies on.
                Assert.Equal(new[] { "EVLAVIO", "EVL-U2D-16", "FORM0001", "V1.32" }, ui.Do(() => new[] { "txtName", "txtPn", "txtSn", "txtFimwVersion" }.Select(n => ui.Control<Label>(n).Text).ToArray()));
                Assert.Equal("[R", ui.Do(() => ui.Control<TextBox>("txtPreRFID").Text));
                Assert.Equal(20m, ui.Do(() => ui.Control<NumericUpDown>("setPower").Value));
                Assert.Equal(2000m, ui.Do(() => ui.Control<NumericUpDown>("setTimeout2D").Value));
                Assert.Equal(RFIDButtonModes.CONTINUOUS_READ, ui.Do(() => ui.Control<ComboBox>("selModeRFID").SelectedItem));
                Assert.Equal(KeyboardEmulatorEndingStrings.TAB, ui.Do(() => ui.Control<ComboBox>("txtEndLine").SelectedItem));
                Assert.Equal(BarcodeButtonModes.AUTO_SENSE, ui.Do(() => ui.Control<ComboBox>("selMode2D").SelectedItem));
                Assert.Equal(KeyboardEmulatorFormats.ASCII_CODE19, ui.Do(() => ui.Control<ComboBox>("selTypeKeyboard").SelectedItem));
                Assert.Equal(KeyboardEmulatorReadModes.csPartialEPC, ui.Do(() => ui.Control<ComboBox>("selReadMode").SelectedItem));
                // The stored start 04 shows as "4". The field is enabled because the loaded read
                // mode is partial EPC.
                Assert.Equal("4", ui.Do(() => ui.Control<TextBox>("txtBegEPC").Text));
                Assert.True(ui.Do(() => ui.Control<TextBox>("txtBegEPC").Enabled));
                Assert.Equal(KeyboardEmulatorEncodings.ASCII, ui.Do(() => ui.Control<ComboBox>("selSysNum").SelectedItem));
                Assert.True(ui.Do(() => ui.Control<CheckBox>("checkReverseCaps").Checked));
                // Loading every setting must not open a single message box.
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void ConnectsWhenPluggedAndResetsWhenUnplugged()
        {
            using (FormRunner ui = new FormRunner())
            {
                // The reader is plugged only after the form is running, so the serial can appear
                // only through device-change detection. WaitFor polls up to 100 times, 100 ms
                // apart.
                using (Plug())
                    Assert.True(ui.WaitFor(() => ui.Control<Label>("txtSn").Text == "FORM0001"));
                // Leaving the inner using unplugs the reader, and the form must return to its
                // placeholders and drop its device.
                Assert.True(ui.WaitFor(() => ui.Control<Label>("txtSn").Text == "SN_"));
                Assert.Null(ui.Device);
            }
        }

        [Fact]
        public void BootLoaderIsNotOpenedAndTwoReadersAreRefused()
        {
            // A reader started with "--boot" is present, yet the form must neither open it nor
            // fill in its name.
            using (Plug("--boot"))
            using (FormRunner ui = new FormRunner())
            {
                Assert.Null(ui.Device);
                Assert.Equal("Name_", ui.Do(() => ui.Control<Label>("txtName").Text));
            }
            // Two readers with different serials and ports are present at startup. The form
            // refuses both and reports it in a message box.
            using (Plug())
            using (Plug("", "FORM0002", "/dev/ttyACM7"))
            using (FormRunner ui = new FormRunner())
            {
                Assert.Contains("Plug only one device in same time", ui.Messages);
                Assert.Null(ui.Device);
            }
            // le registre garde le port du lecteur, mais ce port n'existe pas : l'attente du port a une fin
            using (RegistryKey stale = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1FC9&PID_0094\STALE0001\Device Parameters"))
                stale.SetValue("PortName", "/dev/ttyACM19");
            // At this point the earlier readers have been disposed and only the STALE0001 entry
            // remains. The form must still finish starting and show the same message.
            try
            {
                using (FormRunner ui = new FormRunner())
                    Assert.Contains("Plug only one device in same time", ui.Messages);
            }
            finally
            {
                // DeleteSubKeyTree also removes the Device Parameters child, so later tests no
                // longer see this entry.
                Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Enum\USB\VID_1FC9&PID_0094\STALE0001");
            }
        }

        [Fact]
        public void ComboSettingsReachTheReader()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                // Commit sets SelectedItem and then raises SelectionChangeCommitted, so the
                // handlers that react only to a user's choice run.
                ui.Commit(ui.Control<ComboBox>("selModeRFID"), RFIDButtonModes.NO_ACTIVATION);
                ui.Commit(ui.Control<ComboBox>("txtEndLine"), KeyboardEmulatorEndingStrings.ENTER_TAB);
                ui.Commit(ui.Control<ComboBox>("selMode2D"), BarcodeButtonModes.PRESS_AND_HOLD);
                ui.Commit(ui.Control<ComboBox>("selTypeKeyboard"), KeyboardEmulatorFormats.ASCII_CODE19);
                ui.Commit(ui.Control<ComboBox>("selSysNum"), KeyboardEmulatorEncodings.ASCII);
                // Do waits for each action to finish, so all five commits have reached the reader
                // before these reads.
                AC_ReaderIHM ihm = ui.Device.ReaderIHM;
                Assert.Equal(RFIDButtonModes.NO_ACTIVATION, ihm.RFIDButtonMode);
                Assert.Equal(KeyboardEmulatorEndingStrings.ENTER_TAB, ihm.KeyboardEmulatorEndingString);
                Assert.Equal(BarcodeButtonModes.PRESS_AND_HOLD, ihm.BarcodeButtonMode);
                Assert.Equal(KeyboardEmulatorFormats.ASCII_CODE19, ihm.KeyboardEmulatorFormat);
                Assert.Equal(KeyboardEmulatorEncodings.ASCII, ihm.KeyboardEmulatorEncoding);
            }
        }

        [Fact]
        public void PowerIsSetAndARefusedValueGoesBackTo27()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                NumericUpDown power = ui.Control<NumericUpDown>("setPower");
                ui.Do(() => power.Value = 15);
                Assert.Equal(15u, ui.Device.UHFReader.RFPower);
                // 40 is refused. Both the control and the reader's power then read 27, and the
                // message begins with the refused value.
                ui.Do(() => power.Value = 40);
                Assert.Equal(27m, ui.Do(() => power.Value));
                Assert.Equal(27u, ui.Device.UHFReader.RFPower);
                Assert.Contains(ui.Messages, m => m.StartsWith("40 is not valide Power"));
            }
        }

        [Fact]
        public void PrefixesAndSuffixesReachTheReader()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                ui.Do(() =>
                {
                    // All four texts are set in one UI-thread action. Each change must reach its
                    // own field on ReaderIHM.
                    ui.Control<TextBox>("txtPreRFID").Text = "<R";
                    ui.Control<TextBox>("txtSufRFID").Text = "R>";
                    ui.Control<TextBox>("txtPre2D").Text = "<B";
                    ui.Control<TextBox>("txtSuf2D").Text = "B>";
                });
                AC_ReaderIHM ihm = ui.Device.ReaderIHM;
                Assert.Equal(new[] { "<R", "R>", "<B", "B>" }, new[] { ihm.KeyboardEmulatorPrefixRFID, ihm.KeyboardEmulatorSuffixRFID, ihm.KeyboardEmulatorPrefix2D, ihm.KeyboardEmulatorSuffix2D });
            }
        }

        [Fact]
        public void TimeoutIsSetAndARefusedValueGoesBackTo3000()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                NumericUpDown timeout = ui.Control<NumericUpDown>("setTimeout2D");
                ui.Do(() => timeout.Value = 1500);
                Assert.Equal(1500, ui.Device.Scanner.ReadTimeout);
                // 100 is refused. The reader's timeout becomes 3000, and so does the control's
                // text.
                ui.Do(() => timeout.Value = 100);
                Assert.Equal(3000, ui.Device.Scanner.ReadTimeout);
                Assert.Equal("3000", ui.Do(() => timeout.Text));
                Assert.Contains(ui.Messages, m => m.EndsWith(" is not valide value ReadTimeout\n"));
                // tapé puis validé comme au clavier : le champ montre la valeur du lecteur, pas celle refusée
                ui.Do(() =>
                {
                    timeout.Text = "200";
                    // Marking the text as user-edited before ValidateEditText mimics typing
                    // followed by validation, the path keyboard entry takes.
                    typeof(UpDownBase).GetProperty("UserEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(timeout, true);
                    typeof(NumericUpDown).GetMethod("ValidateEditText", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(timeout, null);
                });
                Assert.Equal(3000m, ui.Do(() => timeout.Value));
                Assert.Equal("3000", ui.Do(() => timeout.Text));
                Assert.Contains("200 is not valide value ReadTimeout\n", ui.Messages);
            }
            // A second form with no reader. Changing the timeout must open no message box.
            using (FormRunner ui = new FormRunner()) // sans lecteur : rien à envoyer, pas d'erreur
            {
                ui.Do(() => ui.Control<NumericUpDown>("setTimeout2D").Value = 1500);
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void ReadModeAndPartialEpcWithItsLimit()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                TextBox start = ui.Control<TextBox>("txtBegEPC"), length = ui.Control<TextBox>("txtSizeEPC");
                // In EPC access mode the start field is disabled and the length field stays
                // enabled.
                ui.Commit(ui.Control<ComboBox>("selReadMode"), KeyboardEmulatorReadModes.csEPCAccess);
                Assert.Equal(new[] { false, true }, ui.Do(() => new[] { start.Enabled, length.Enabled }));
                ui.Commit(ui.Control<ComboBox>("selReadMode"), KeyboardEmulatorReadModes.csPartialEPC);
                Assert.Equal(KeyboardEmulatorReadModes.csPartialEPC, ui.Device.ReaderIHM.KeyboardEmulatorReadMode);
                Assert.True(ui.Do(() => start.Enabled));

                // Each text change reaches the reader at once: start 10, then length 20, which sum
                // to 30.
                ui.Do(() => start.Text = "10");
                ui.Do(() => length.Text = "20");
                Assert.Equal(10, ui.Device.ReaderIHM.KeyboardEmulatorPartialEPCStart);
                Assert.Equal(20, ui.Device.ReaderIHM.KeyboardEmulatorPartialEPCLenght);
                // A length of 60 with start 10 makes 70, past the 64 limit. The form reports it,
                // resets the fields to "0" and "1", and the reader's length becomes 1.
                ui.Do(() => length.Text = "60");
                Assert.Contains("invalid parameter: start + lenght must be less than 64Bytes", ui.Messages);
                Assert.Equal(new[] { "0", "1" }, ui.Do(() => new[] { start.Text, length.Text }));
                Assert.Equal(1, ui.Device.ReaderIHM.KeyboardEmulatorPartialEPCLenght);
            }
        }

        [Fact]
        public void ReverseCapsLockOnlyFromFirmware32()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                // This reader reports V1.32 firmware, so the box is enabled and each state maps to
                // 1 or 0 on the reader.
                ui.Do(() => ui.Control<CheckBox>("checkReverseCaps").Checked = true);
                Assert.Equal(1, ui.Device.ReaderIHM.KeyboardReverseCapsLock);
                ui.Do(() => ui.Control<CheckBox>("checkReverseCaps").Checked = false);
                Assert.Equal(0, ui.Device.ReaderIHM.KeyboardReverseCapsLock);
            }
            // A V1.28 reader leaves the box disabled.
            using (Plug("--firmware V1.28"))
            using (FormRunner ui = new FormRunner())
                Assert.False(ui.Do(() => ui.Control<CheckBox>("checkReverseCaps").Enabled));
        }

        [Fact]
        public void SavesAndRestoresFactorySettings()
        {
            using (ReaderStub reader = Plug())
            using (FormRunner ui = new FormRunner())
            {
                ui.Do(() => ui.Control<TextBox>("txtPre2D").Text = "KEEP");
                // Save writes to the reader's settings file, where the prefix appears in the same
                // hexadecimal form as the loaded settings.
                ui.Click(ui.Control<Button>("btnSave"));
                Assert.Contains("GetKeyboardEmulatorPrefix2D=4B454550", File.ReadAllLines(reader.SettingsFile));

                // Restoring factory settings clears the prefix both in the text box and on the
                // reader.
                ui.Click(ui.Control<Button>("btnRestore"));
                Assert.Contains("The Factory setting is load.", ui.Messages);
                Assert.Equal("", ui.Do(() => ui.Control<TextBox>("txtPre2D").Text));
                Assert.Equal("", ui.Device.ReaderIHM.KeyboardEmulatorPrefix2D);

                // le lecteur ne répond plus : l'échec est dit
                reader.Freeze(true);
                // Both clicks happen while the reader is frozen. The checks that follow expect a
                // timeout message naming each operation.
                ui.Click(ui.Control<Button>("btnSave"));
                ui.Click(ui.Control<Button>("btnRestore"));
                reader.Freeze(false);
                Assert.Contains("The setting is not saved.\nTime Out on SaveFactorySetting", ui.Messages);
                Assert.Contains("The Factory setting is not load.\nTime Out on LoadFactorySetting", ui.Messages);
            }
        }

        [Fact]
        public void SwitchesLanguage()
        {
            using (Plug())
            using (FormRunner ui = new FormRunner())
            {
                // The image object is kept so the check can confirm the click replaced it with a
                // different one.
                System.Drawing.Image flag = ui.Do(() => ui.Control<PictureBox>("imgLang").Image);
                ui.Click(ui.Control<PictureBox>("imgLang"));
                Assert.NotSame(flag, ui.Do(() => ui.Control<PictureBox>("imgLang").Image));
                Assert.Equal("EVLAVIO configuration", ui.Do(() => ui.Control<Label>("Title").Text));
                Assert.Equal("English", ui.Do(() => ui.Control<Label>("txtLang").Text));
                // The tooltips are translated too, not only the labels and titles.
                Assert.StartsWith("UHF read/write power", ui.Do(() => ui.Control<ToolTip>("toolTip").GetToolTip(ui.Control<PictureBox>("infoRf"))));
                Assert.Equal(new object[] { "Single read", "Continuous read", "Disabled" }, ui.Do(() => ui.Control<ComboBox>("selModeRFID").Items.Cast<object>().ToArray()));
                // les options sont maintenant des textes : un choix de l'utilisateur atteint toujours le lecteur
                ui.Commit(ui.Control<ComboBox>("selModeRFID"), "Continuous read");
                // Committing the English text, rather than an enum value, must still set the
                // matching reader mode.
                ui.Commit(ui.Control<ComboBox>("txtEndLine"), "Enter + Tab");
                Assert.Equal(RFIDButtonModes.CONTINUOUS_READ, ui.Device.ReaderIHM.RFIDButtonMode);
                Assert.Equal(KeyboardEmulatorEndingStrings.ENTER_TAB, ui.Device.ReaderIHM.KeyboardEmulatorEndingString);

                // Clicking the language label switches back. The options become French texts
                // again, with "Désactivé" as the third.
                ui.Click(ui.Control<Label>("txtLang"));
                Assert.Equal("Configuration EVLAVIO", ui.Do(() => ui.Control<Label>("Title").Text));
                Assert.Equal("Désactivé", ui.Do(() => ui.Control<ComboBox>("selModeRFID").Items[2]));
            }
        }
    }
}
