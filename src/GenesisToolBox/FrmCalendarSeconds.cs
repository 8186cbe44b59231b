/*
 * Keeps the date picker, hour and minute fields and the seconds field as shared state that three
 * click handlers read and overwrite. calc_Click turns the date, hour and minute into seconds.
 * btnCalDate_Click turns the seconds field back into date, hour and minute. btnCalFromHEx_Click
 * only fills the seconds field, so the user then presses btnCalDate to see that value as a date.
 */
namespace MiviZo.GenesisToolBox
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FrmCalendarSeconds : Form
    {
        private DateTimePicker dtpDate;
        private NumericUpDown nudHour;
        private NumericUpDown nudMinute;
        private NumericUpDown nudSeconds;
        private Label label1;
        private Button btnCalDate;
        private Button calc;
        private Label label2;
        private TextBox txtHexInput;
        private Label label3;
        private Button btnCalFromHEx;
        private IContainer components = null;

        public FrmCalendarSeconds()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Works only to the minute, since no seconds field is read; for example, 2 Jan 2000 at
        /// 01:00 gives 86400 + 3600 = 90000.
        /// </summary>
        private void calc_Click(object sender, EventArgs e)
        {
            DateTime date = this.dtpDate.Value.Date;
            date = date.AddHours((double) ((int) this.nudHour.Value));
            date = date.AddMinutes((double) ((int) this.nudMinute.Value));
            TimeSpan span = (TimeSpan) (date - new DateTime(2000, 1, 1));
            this.nudSeconds.Value = (long) span.TotalSeconds;
        }

        /// <summary>
        /// Any remainder under a minute is dropped on the way back, so both 90000 and 90059 show 2
        /// Jan 2000 at 01:00.
        /// </summary>
        private void btnCalDate_Click(object sender, EventArgs e)
        {
            DateTime time = new DateTime(2000, 1, 1);
            time = time.AddSeconds((double) this.nudSeconds.Value);
            this.dtpDate.Value = time.Date;
            this.nudHour.Value = time.Hour;
            this.nudMinute.Value = time.Minute;
        }

        private void FrmCalendarSeconds_Load(object sender, EventArgs e)
        {
        }

        private void btnCalFromHEx_Click(object sender, EventArgs e)
        {
            try
            {
                int num;
                // Takes text such as "10-27-00-00". BitConverter reads the first four bytes in the
                // machine's byte order, which gives 10000 on little-endian Windows, and it ignores
                // any bytes after the fourth.
                string[] strArray = this.txtHexInput.Text.Split(new char[] { '-' });
                byte[] buffer = new byte[strArray.Length];
                for (num = strArray.Length - 1; num >= 0; num--)
                {
                    buffer[num] = Convert.ToByte(strArray[num], 0x10);
                }
                this.nudSeconds.Value = BitConverter.ToInt32(buffer, 0);
            }
            catch (Exception exception)
            {
                // Bad hex text or fewer than four bytes ends up here, and the seconds field then
                // keeps its previous value.
                MessageBox.Show(exception.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dtpDate = new DateTimePicker();
            this.nudHour = new NumericUpDown();
            this.nudMinute = new NumericUpDown();
            this.nudSeconds = new NumericUpDown();
            this.label1 = new Label();
            this.btnCalDate = new Button();
            this.calc = new Button();
            this.label2 = new Label();
            this.txtHexInput = new TextBox();
            this.label3 = new Label();
            this.btnCalFromHEx = new Button();
            this.nudHour.BeginInit();
            this.nudMinute.BeginInit();
            this.nudSeconds.BeginInit();
            base.SuspendLayout();
            this.dtpDate.Location = new Point(12, 0x87);
            this.dtpDate.MinDate = new DateTime(2000, 1, 1); // calendar seconds count from here
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new Size(0xdd, 20);
            this.dtpDate.TabIndex = 0;
            this.nudHour.Location = new Point(0xef, 0x87);
            int[] bits = new int[4];
            bits[0] = 0x17;
            this.nudHour.Maximum = new decimal(bits);
            this.nudHour.Name = "nudHour";
            this.nudHour.Size = new Size(0x1c, 20);
            this.nudHour.TabIndex = 1;
            this.nudMinute.Location = new Point(0x111, 0x87);
            bits = new int[4];
            bits[0] = 0x3b;
            this.nudMinute.Maximum = new decimal(bits);
            this.nudMinute.Name = "nudMinute";
            this.nudMinute.Size = new Size(0x1c, 20);
            this.nudMinute.TabIndex = 2;
            this.nudSeconds.Location = new Point(12, 0x43);
            this.nudSeconds.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudSeconds.Name = "nudSeconds";
            this.nudSeconds.Size = new Size(0xd3, 20);
            this.nudSeconds.TabIndex = 3;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(9, 0x33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x84, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "seconds since 01.01.2000";
            this.btnCalDate.Location = new Point(0xe5, 0x41);
            this.btnCalDate.Name = "btnCalDate";
            this.btnCalDate.Size = new Size(50, 0x15);
            this.btnCalDate.TabIndex = 5;
            this.btnCalDate.Text = "calc";
            this.btnCalDate.UseVisualStyleBackColor = true;
            this.btnCalDate.Click += new EventHandler(this.btnCalDate_Click);
            this.calc.Location = new Point(0x133, 0x85);
            this.calc.Name = "calc";
            this.calc.Size = new Size(50, 0x15);
            this.calc.TabIndex = 6;
            this.calc.Text = "btnCalcSeconds";
            this.calc.UseVisualStyleBackColor = true;
            this.calc.Click += new EventHandler(this.calc_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 0x77);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x1c, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "date";
            this.txtHexInput.Location = new Point(12, 0x1c);
            this.txtHexInput.Name = "txtHexInput";
            this.txtHexInput.Size = new Size(160, 20);
            this.txtHexInput.TabIndex = 8;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x12, 8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x38, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "HEX Input";
            this.btnCalFromHEx.Location = new Point(0xbc, 0x1a);
            this.btnCalFromHEx.Name = "btnCalFromHEx";
            this.btnCalFromHEx.Size = new Size(0x45, 0x15);
            this.btnCalFromHEx.TabIndex = 10;
            this.btnCalFromHEx.Text = "calc";
            this.btnCalFromHEx.UseVisualStyleBackColor = true;
            this.btnCalFromHEx.Click += new EventHandler(this.btnCalFromHEx_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x173, 0x106);
            base.Controls.Add(this.btnCalFromHEx);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.txtHexInput);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.calc);
            base.Controls.Add(this.btnCalDate);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.nudSeconds);
            base.Controls.Add(this.nudMinute);
            base.Controls.Add(this.nudHour);
            base.Controls.Add(this.dtpDate);
            base.Name = "FrmCalendarSeconds";
            this.Text = "frmCalenderSeconds";
            base.Load += new EventHandler(this.FrmCalendarSeconds_Load);
            this.nudHour.EndInit();
            this.nudMinute.EndInit();
            this.nudSeconds.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
