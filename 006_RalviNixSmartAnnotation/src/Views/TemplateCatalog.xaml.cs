/*
 * Modal catalog that shows the templates in Properties.Resources.ArrangeTemplates one image at a
 * time, paging with wrap-around at both ends. It exposes the shown index as SelectedTemplateId for
 * the caller to read after ShowDialog. OK closes with true and Close with false. The first image
 * is drawn when the window loads.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for TemplateCatalog.xaml
    /// </summary>
    public partial class TemplateCatalog
    {
        public int SelectedTemplateId
        {
            get { return _selectedTemplateId; }
        }

        /// <summary>
        /// Starts at 0, so the catalog opens on the first template whatever the caller currently
        /// has chosen.
        /// </summary>
        private int _selectedTemplateId = 0;

        /// <summary>
        /// The constructor of <see cref="TemplateCatalog"/>.
        /// It's the catalog of ArrangeTemplates.
        /// </summary>
        public TemplateCatalog()
        {
            InitializeComponent();
        }

        private void OnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void OnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnPrevious_Click(object sender, RoutedEventArgs e)
        {
            _selectedTemplateId--;
            // Wraps backward: with 5 templates, Previous from 0 moves to 4.
            if (_selectedTemplateId < 0) _selectedTemplateId = Properties.Resources.ArrangeTemplates.Count - 1;
            UpdateImage();
        }

        private void OnNext_Click(object sender, RoutedEventArgs e)
        {
            _selectedTemplateId++;
            // Wraps forward: with 5 templates, Next from 4 moves to 0.
            if (_selectedTemplateId >= Properties.Resources.ArrangeTemplates.Count) _selectedTemplateId = 0;
            UpdateImage();
        }

        private void UpdateImage()
        {
            using (var imageMemStream = new MemoryStream())
            {
                // Converts the image to BMP bytes in memory for a WPF BitmapImage; OnLoad is
                // required because the using block disposes the stream right after EndInit.
                var img = Properties.Resources.ArrangeTemplates[_selectedTemplateId].Image;
                img.Save(imageMemStream, ImageFormat.Bmp);
                imageMemStream.Seek(0,SeekOrigin.Begin);
                BitmapImage imageSource = new BitmapImage();
                imageSource.BeginInit();
                imageSource.CacheOption = BitmapCacheOption.OnLoad;
                imageSource.StreamSource = imageMemStream;
                imageSource.EndInit();
                imgTemplate.Source = imageSource;
            }
        }

        private void TemplateCatalog_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateImage();
        }
    }
}
