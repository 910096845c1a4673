using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace adKontrolki.Layout
{
    /// <summary>
    /// A form field: a caption (CaptionControl) on the left and an editor (ValueControl) filling the rest.
    /// ReadOnly locks the editor and greys out the caption; Error marks the field as invalid.
    /// </summary>
    public abstract class adPole<T> : UserControl where T : Control, new()
    {
        readonly Label napis = new Label { Dock = DockStyle.Left, Width = 140, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        bool tylkoOdczyt, blad;

        protected adPole()
        {
            ValueControl = new T { Dock = DockStyle.Fill };
            Controls.Add(ValueControl);
            Controls.Add(napis);
            Size = new Size(300, 24);
        }

        public Label CaptionControl => napis;
        public T ValueControl { get; }

        /// <summary>The caption text.</summary>
        public string Napis { get => napis.Text; set => napis.Text = value; }

        /// <summary>The caption width in pixels.</summary>
        public int SzerokoscNapisu { get => napis.Width; set => napis.Width = value; }

        public bool ReadOnly
        {
            get => tylkoOdczyt;
            set
            {
                tylkoOdczyt = value;
                napis.ForeColor = value ? SystemColors.GrayText : SystemColors.ControlText;
                UstawTylkoOdczyt(value);
            }
        }

        public bool Error
        {
            get => blad;
            set
            {
                blad = value;
                ValueControl.BackColor = value ? Color.MistyRose : SystemColors.Window;
            }
        }

        protected abstract void UstawTylkoOdczyt(bool tylkoOdczyt);
    }

    /// <summary>A choice list. Value is the selected item.</summary>
    public class adPoleList : adPole<ComboBox>
    {
        public adPoleList()
        {
            ValueControl.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public object Value => ValueControl.SelectedItem;

        protected override void UstawTylkoOdczyt(bool tylkoOdczyt) => ValueControl.Enabled = !tylkoOdczyt;
    }

    /// <summary>A text field.</summary>
    public class adPoleText2 : adPole<TextBox>
    {
        public string Value { get => ValueControl.Text; set => ValueControl.Text = value; }

        protected override void UstawTylkoOdczyt(bool tylkoOdczyt) => ValueControl.ReadOnly = tylkoOdczyt;
    }

    /// <summary>A yes/no check box. Value is ValueControl.Checked.</summary>
    public class adPoleCheckBox : adPole<CheckEdit>
    {
        public bool Value { get => ValueControl.Checked; set => ValueControl.Checked = value; }

        protected override void UstawTylkoOdczyt(bool tylkoOdczyt) => ValueControl.Properties.ReadOnly = tylkoOdczyt;
    }

    /// <summary>A numeric field (quantities from 0 up to a billion).</summary>
    public class adPoleNumeric : adPole<NumericUpDown>
    {
        public adPoleNumeric()
        {
            ValueControl.Maximum = 999999999m;
            ValueControl.TextAlign = HorizontalAlignment.Right;
        }

        public decimal Value { get => ValueControl.Value; set => ValueControl.Value = value; }

        protected override void UstawTylkoOdczyt(bool tylkoOdczyt) => ValueControl.ReadOnly = tylkoOdczyt;
    }
}
