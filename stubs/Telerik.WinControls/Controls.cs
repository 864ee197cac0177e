// Stand-in for Telerik's WinForms editors and labels (RadButton, RadLabel, RadTextBox, RadTextBoxControl, RadCheckBox,
// RadSpinEditor, RadDateTimePicker) and their RootElement, see README.md. Each one is the WinForms control it
// resembles; only the members the App uses that WinForms lacks are added here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    // The element behind a control that the designer writes settings to. Enabled is the control's own;
    // the bounds and stretch flags are kept as given, since the WinForms control lays itself out.
    public class RootRadElement
    {
        private readonly Control _control;

        public RootRadElement(Control control)
        {
            _control = control;
        }

        public Rectangle ControlBounds { get; set; }

        public bool Enabled
        {
            get { return _control.Enabled; }
            set { _control.Enabled = value; }
        }

        public bool StretchHorizontally { get; set; }

        public bool StretchVertically { get; set; }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadButton : Button, ISupportInitialize
    {
        public RadButton()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        // Nothing waits for EndInit: every setting takes effect when it is made.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel()
        {
            // The label grows with its text rather than cutting it off at the designer's size.
            AutoSize = true;
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public RadTextBox()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTextBoxControl : TextBox, ISupportInitialize
    {
        public RadTextBoxControl()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class StateChangedEventArgs : EventArgs
    {
    }

    public class RadCheckBox : CheckBox, ISupportInitialize
    {
        private CheckState _reportedState = CheckState.Unchecked;

        public RadCheckBox()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        // Raised whenever the check state changes, by the user or by code setting Checked or CheckState.
        public event StateChangedEventHandler ToggleStateChanged;

        // Mono reports a change of Checked only as CheckedChanged, a change of CheckState as both events;
        // the state last reported keeps one change from being reported twice.
        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            ReportToggle();
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            ReportToggle();
        }

        private void ReportToggle()
        {
            if (CheckState != _reportedState)
            {
                _reportedState = CheckState;
                ToggleStateChanged?.Invoke(this, new StateChangedEventArgs());
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    // NumericUpDown already has BeginInit and EndInit.
    public class RadSpinEditor : NumericUpDown
    {
        public RadSpinEditor()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        // The value as a nullable decimal; setting null leaves the value as it is.
        public decimal? NullableValue
        {
            get { return Value; }
            set
            {
                if (value.HasValue)
                {
                    Value = value.Value;
                }
            }
        }
    }

    public class RadDateTimePicker : DateTimePicker, ISupportInitialize
    {
        public RadDateTimePicker()
        {
            RootElement = new RootRadElement(this);
        }

        public RootRadElement RootElement { get; }

        // Setting the text sets the value when the text reads as a date (such as "17 June 2015") and is
        // otherwise ignored. Mono's picker accepts only its own display format and throws on any other.
        public override string Text
        {
            get { return base.Text; }
            set
            {
                DateTime date;
                if (DateTime.TryParse(value, out date) && date >= MinDate && date <= MaxDate)
                {
                    Value = date;
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
