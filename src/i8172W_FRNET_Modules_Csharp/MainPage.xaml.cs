// The Blank Page item template is documented at https://go.microsoft.com/fwlink/?LinkId=402352&clcid=0x409

namespace i8172W_FRNET_Modules_Csharp
{
    public sealed partial class MainPage : Windows.UI.Xaml.Controls.Page
    {
        /// <summary>
        /// Slot number passed to every library call on this page. It stays -1 until a slot is
        /// picked in slot_cbx, and the handlers pass whatever value it holds at that moment.
        /// </summary>
        short slot = -1;
        public MainPage()
        {
            // Must run first: the named controls used below are only created by
            // InitializeComponent.
            this.InitializeComponent();

            // Add other initializations
            Library_ver_txt.Text = string.Format("{0:X4}", pac8172WNet.pac8172W.LibVersion());
            // The version is shown as four uppercase hex digits, so a value of 0x102 displays as
            // "0102".
            Library_date_txt.Text = pac8172WNet.pac8172W.LibDate();

            // Each list's order is what the handlers' index arithmetic expects. Nothing is selected.
            Windows.UI.Xaml.Controls.ComboBox[] P_cbx = { P2057_cbx, P2054_cbx, P2053_cbx, P2024_cbx, P2017_cbx };
            Windows.UI.Xaml.Controls.ComboBox[] G_cbx = { G2057_cbx, G2054_cbx, G2053_cbx, G2024_cbx, G2017_cbx };
            Windows.UI.Xaml.Controls.ComboBox[] T_cbx = { T0_2017_cbx, T1_2017_cbx, T2_2017_cbx, T3_2017_cbx, T4_2017_cbx, T5_2017_cbx, T6_2017_cbx, T7_2017_cbx, T8_2017_cbx, T9_2017_cbx, T10_2017_cbx, T11_2017_cbx, T12_2017_cbx, T13_2017_cbx, T14_2017_cbx, T15_2017_cbx };
            Windows.UI.Xaml.Controls.ComboBox[] AO_cmb = { T0_2024_cmb, T1_2024_cmb, T2_2024_cmb, T3_2024_cmb };
            string[] AI_type = { "+4 ~ +20 mA", "-10 ~ +10 V", "-5 ~ +5 V", "-1 ~ +1 V", "-500 ~ +500 mV", "-150 ~ +150 mV", "-20 ~ +20 mA", "0 ~ +20 mA" };
            string[] AO_range = { "0 ~ 20 mA", "4 ~ 20 mA", "0 ~ 10 V", "-10 ~ +10 V", "0 ~ 5 V", "-5 ~ +5 V" };
            int I = 0, J = 0;

            for (I = 0; I < 8; I++)
            {
                slot_cbx.Items.Add(I);
            }
            // For each of the five modules, the P list holds 0 and 1 and the G list holds 0 to 7.
            // In both lists each value sits at its own index, which is why the handlers read
            // SelectedIndex rather than SelectedItem.
            for (I = 0; I < 5; I++)
            {
                P_cbx[I].Items.Add(0);
                P_cbx[I].Items.Add(1);
                for (J = 0; J < 8; J++)
                {
                    G_cbx[I].Items.Add(J);
                }
            }
            // All 16 AI channel lists get the same eight type strings. Read_2017_btn_Click turns
            // the chosen index back into a channel type code, so reordering AI_type changes which
            // code is sent.
            for (I = 0; I < 16; I++)
            {
                for (J = 0; J < 8; J++)
                {
                    T_cbx[I].Items.Add(AI_type[J]);
                }
            }
            // The same holds for the four AO range lists: AO_2024_btn_Click adds 48 to the chosen
            // index, so the order of AO_range fixes the range code.
            for (I = 0; I < 4; I++)
            {
                for (J = 0; J < 6; J++)
                {
                    AO_cmb[I].Items.Add(AO_range[J]);
                }
            }
            // Index 0 means 8 channels and index 1 means 16; Read_2017_btn_Click relies on this
            // order.
            SING_DIFF_2017_cbx.Items.Add("Differential (8 channels)");
            SING_DIFF_2017_cbx.Items.Add("Single-ended (16 channels)");
            Bits_2017_cbx.Items.Add(12);
            Bits_2017_cbx.Items.Add(16);
        }
        
        private void slot_cbx_SelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            int err = -1;

            // SelectedIndex runs from 0 to 7 here, and it equals the slot number because of how
            // the constructor filled the list.
            slot = (short)slot_cbx.SelectedIndex;
            // Init returns 0 on success. Any other value is reported as a failure, but slot keeps
            // the new number either way.
            err = pac8172WNet.pac8172W.Init(slot);
            if (err == 0)
            {
                Status_txt.Text = "Init OK!!";
            }
            else
            {
                Status_txt.Text = "Init Failed!!";
            }
        }

        private void Read_2017_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            Windows.UI.Xaml.Controls.ComboBox[] T_cbx = { T0_2017_cbx, T1_2017_cbx, T2_2017_cbx, T3_2017_cbx, T4_2017_cbx, T5_2017_cbx, T6_2017_cbx, T7_2017_cbx,T8_2017_cbx, T9_2017_cbx, T10_2017_cbx, T11_2017_cbx, T12_2017_cbx, T13_2017_cbx, T14_2017_cbx, T15_2017_cbx };
            Windows.UI.Xaml.Controls.TextBox[] AI_txt = { AI0_2017_txt, AI1_2017_txt, AI2_2017_txt, AI3_2017_txt, AI4_2017_txt, AI5_2017_txt, AI6_2017_txt, AI7_2017_txt, AI8_2017_txt, AI9_2017_txt, AI10_2017_txt, AI11_2017_txt, AI12_2017_txt, AI13_2017_txt, AI14_2017_txt, AI15_2017_txt };
            int I, bit = 0, max = 0;
            short chtype = 0;
            float data = 0.0f;

            // Any index other than 0, including -1 when nothing is selected, reads all 16
            // channels. The same fallback applies to the bit count below, which becomes 16.
            if (SING_DIFF_2017_cbx.SelectedIndex == 0)
            {
                max = 8;
            }
            else
            {
                max = 16;
            }
            if (Bits_2017_cbx.SelectedIndex == 0)
            {
                bit = 12;
            }
            else
            {
                bit = 16;
            }

            for (I = 0; I < max; I++)
            {
                // Each channel's list index becomes the type code. Indexes 0 to 6 map to 7 to 13
                // (for example, index 2 gives 9), and index 7 is the exception that maps to 26.
                if (T_cbx[I].SelectedIndex == 7)
                {
                    chtype = 26;
                }
                else
                {
                    chtype = (short)(T_cbx[I].SelectedIndex + 7);
                }
                // The group index is offset by 8, so G index 0 is sent as 8. The call's return
                // value is ignored, and data is shown as it stands after the call.
                pac8172WNet.pac8172W.ReadAI_Ch(slot, P2017_cbx.SelectedIndex, G2017_cbx.SelectedIndex+8, (short)bit, chtype, (short)(I), ref data);
                AI_txt[I].Text = data.ToString();
            }
        }

        private void AO_2024_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            short I = 0, ch = 0, range = 0, bit = 12;
            Windows.UI.Xaml.Controls.ComboBox[] AO_cmb = {T0_2024_cmb ,T1_2024_cmb ,T2_2024_cmb ,T3_2024_cmb};
            Windows.UI.Xaml.Controls.TextBox[] AO_txt = { AO0_2024_txt, AO1_2024_txt, AO2_2024_txt, AO3_2024_txt };
            Windows.UI.Xaml.Controls.Button[] AO_btn = { C0_2024_btn,C1_2024_btn,C2_2024_btn,C3_2024_btn };
            Windows.UI.Xaml.Controls.Button BTN = sender as Windows.UI.Xaml.Controls.Button;

            // The sender's Name identifies the channel. If no button matches, ch stays 0.
            for (I = 0; I < 4; I++)
            {
                if (BTN.Name == AO_btn[I].Name)
                {
                    ch = I;
                    break;
                }
            }

            // The range code is the list index plus 48, so index 0 gives 48 and index 5 gives 53.
            range = (short)(AO_cmb[ch].SelectedIndex + 48);
            // Empty or non-numeric text writes nothing; the value follows the current culture's
            // decimal separator. The resolution is fixed at 12 bits here.
            float value;
            if (!float.TryParse(AO_txt[ch].Text, out value))
            {
                return;
            }
            // Unlike the 2017 and 2053 reads, the 2024 group index is passed without an offset.
            // The return value is not checked.
            pac8172WNet.pac8172W.WriteAOFloat(slot, P2024_cbx.SelectedIndex, G2024_cbx.SelectedIndex, bit, ch, range, value, 0);
        }

        private void Read_2053_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            int I = 0;
            Windows.UI.Xaml.Controls.TextBox[] DI_txt = { DI0_2053_txt, DI1_2053_txt, DI2_2053_txt, DI3_2053_txt, DI4_2053_txt, DI5_2053_txt, DI6_2053_txt, DI7_2053_txt,DI8_2053_txt, DI9_2053_txt, DI10_2053_txt, DI11_2053_txt, DI12_2053_txt, DI13_2053_txt, DI14_2053_txt, DI15_2053_txt };

            // Reads all 16 bits one at a time, using a group index offset by 8 as in the 2017
            // read. A result of 0 shows OFF on a red background, and any other value shows ON on a
            // green one.
            for (I = 0; I < 16; I++)
            {
                if ((pac8172WNet.pac8172W.ReadDIBit(slot, P2053_cbx.SelectedIndex, G2053_cbx.SelectedIndex + 8, I)) == 0)
                {
                    DI_txt[I].Text = "OFF";
                    DI_txt[I].Background = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.MediumVioletRed);
                }
                else
                {
                    DI_txt[I].Text = "ON";
                    DI_txt[I].Background = new Windows.UI.Xaml.Media.SolidColorBrush(Windows.UI.Colors.LightGreen);
                }
            }
        }

        private void Read_2054_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            int I = 0;
            Windows.UI.Xaml.Controls.TextBox[] DI_txt = { DI0_2054_txt, DI1_2054_txt, DI2_2054_txt, DI3_2054_txt, DI4_2054_txt, DI5_2054_txt, DI6_2054_txt, DI7_2054_txt };

            // Only eight bits are read here, the group index is passed as-is, and only the text
            // changes, not the colour.
            for (I = 0; I < 8; I++)
            {
                if ((pac8172WNet.pac8172W.ReadDIBit(slot, P2054_cbx.SelectedIndex, G2054_cbx.SelectedIndex, I)) == 0)
                {
                    DI_txt[I].Text = "OFF";
                }
                else
                {
                    DI_txt[I].Text = "ON";
                }
            }
        }

        private void DO_2054_ckx_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            short I = 0, ch = 0;
            Windows.UI.Xaml.Controls.CheckBox[] DO_ckx = { C0_2054_ckx, C1_2054_ckx, C2_2054_ckx, C3_2054_ckx, C4_2054_ckx, C5_2054_ckx, C6_2054_ckx, C7_2054_ckx };
            Windows.UI.Xaml.Controls.CheckBox BTN = sender as Windows.UI.Xaml.Controls.CheckBox;

            // Finds the channel by matching the sender's Name. If nothing matches, ch stays 0.
            for (I = 0; I < 8; I++)
            {
                if (BTN.Name == DO_ckx[I].Name)
                {
                    ch = I;
                    break;
                }
            }
            // IsChecked is a nullable bool, so both false and an indeterminate null go to the else
            // branch and write 0.
            if (BTN.IsChecked == true)
            {
                // This module's outputs go through DIO_WriteDOBit, whereas the 2057 handler calls
                // WriteDOBit.
                pac8172WNet.pac8172W.DIO_WriteDOBit(slot, P2054_cbx.SelectedIndex, G2054_cbx.SelectedIndex, ch, 1);
            }
            else
            {
                pac8172WNet.pac8172W.DIO_WriteDOBit(slot, P2054_cbx.SelectedIndex, G2054_cbx.SelectedIndex, ch, 0);
            }
        }

        private void DO_2057_ckx_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            short I = 0, ch = 0;
            Windows.UI.Xaml.Controls.CheckBox[] DO_ckx = { C0_2057_ckx, C1_2057_ckx, C2_2057_ckx, C3_2057_ckx, C4_2057_ckx, C5_2057_ckx, C6_2057_ckx, C7_2057_ckx,C8_2057_ckx, C9_2057_ckx, C10_2057_ckx, C11_2057_ckx, C12_2057_ckx, C13_2057_ckx, C14_2057_ckx, C15_2057_ckx };
            Windows.UI.Xaml.Controls.CheckBox BTN = sender as Windows.UI.Xaml.Controls.CheckBox;

            // The same Name lookup is used, this time over 16 checkboxes.
            for (I = 0; I < 16; I++)
            {
                if (BTN.Name == DO_ckx[I].Name)
                {
                    ch = I;
                    break;
                }
            }
            if (BTN.IsChecked == true)
            {
                pac8172WNet.pac8172W.WriteDOBit(slot, P2057_cbx.SelectedIndex, G2057_cbx.SelectedIndex, ch, 1);
            }
            else
            {
                pac8172WNet.pac8172W.WriteDOBit(slot, P2057_cbx.SelectedIndex, G2057_cbx.SelectedIndex, ch, 0);
            }
        }

        private void Exit_btn_Click(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            // Application.Exit ends the app straight away; no cleanup of the slot is done here.
            Windows.UI.Xaml.Application.Current.Exit();
        }


    }
}
