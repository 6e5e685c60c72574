/*
 * Shows a license text, embedded in the assembly as an RTF manifest resource, in a rich text box,
 * and reports acceptance or refusal through DialogResult.
 */
using System.IO;
using System.Reflection;
using System.Windows;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
	public partial class LicenseAgreement : Window
	{
		public LicenseAgreement()
		{
            InitializeComponent();
			LoadRichTextBox();
        }
		private void LoadRichTextBox()
		{
			var assembly = Assembly.GetExecutingAssembly();
			// The resource name is the assembly's simple name joined with a suffix from the view
			// model, so it must match the embedded resource's full name exactly.
			var resourceName = NamespaceName();
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			{
				richTextBox.Selection.Load(stream, DataFormats.Rtf);
			}
		}
		private string NamespaceName()
		{
			var typeFullName = this.GetType().Assembly.GetName().Name;
			var licenseAgreementViewModel = new LicenseAgreementViewModel();
			var namespaceName = licenseAgreementViewModel.NamespaceName();
			return typeFullName + namespaceName;
		}
		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void OK_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}
	}
}
