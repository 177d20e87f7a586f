namespace TeldanexSSEEConverter {
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using RenriLor;
	using RenriLor.DevControl;
	using TeldanexSSEEConverter.Properties;

	/// <summary>
	/// Shows the current step, the update percent and the result; Start runs a conversion.
	/// </summary>
	public class MainForm : Form {
		private readonly MainControl mainControl = new MainControl();
		private readonly BackgroundWorker worker = new BackgroundWorker();
		private readonly Label statusLabel = new Label();
		private readonly ProgressBar progressBar = new ProgressBar();
		private readonly Label titleLabel = new Label();
		private readonly Label messageLabel = new Label();
		private readonly Button startButton = new Button();

		public MainForm() {
			Text = "TeldanexSSEEConverter";
			ClientSize = new Size(480, 170);
			titleLabel.Font = new Font(Font, FontStyle.Bold);
			messageLabel.Height = 40;
			startButton.Text = "Start";
			// Docked to the top: the last control added stands highest, so the list runs bottom to top.
			foreach (Control control in new Control[] { startButton, messageLabel, titleLabel, progressBar, statusLabel }) {
				control.Dock = DockStyle.Top;
				Controls.Add(control);
			}

			startButton.Click += StartButton_Click;
			worker.WorkerReportsProgress = true;
			worker.DoWork += (sender, e) => e.Result = mainControl.Run(
				step => worker.ReportProgress(0, ErrControl.Instance.GetProgressStatusText(step)),
				percent => worker.ReportProgress(percent));
			worker.ProgressChanged += Worker_ProgressChanged;
			worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
		}

		private void StartButton_Click(object sender, System.EventArgs e) {
			startButton.Enabled = false;
			progressBar.Value = 0;
			titleLabel.Text = "";
			messageLabel.Text = "";
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// A step's text comes as UserState; a bare report is the update percent.
		/// </summary>
		private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			if (e.UserState != null) {
				statusLabel.Text = (string)e.UserState;
			} else {
				progressBar.Value = e.ProgressPercentage;
			}
		}

		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			ErrControl.ResultText result = (ErrControl.ResultText)e.Result;
			titleLabel.Text = result.isError ? result.ErrorTitle : Resources.Str_Msg_UpdatingPanel_Finished;
			messageLabel.Text = result.ErrorMessage;
			startButton.Enabled = true;
		}
	}
}
