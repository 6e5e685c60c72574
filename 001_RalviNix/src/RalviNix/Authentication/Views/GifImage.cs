/*
 * Shows one frame of the spinner bitmap as a WPF image and animates it by rotating the whole
 * element, not by playing frames: Play starts an endless 0–360° turn on the shared
 * RotateTransform, and Pause removes it.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using AppResources = RalviNix.Authentication.Properties.Resources;

namespace RalviNix.Authentication.Views
{
    /// <summary>
    /// The loading spinner (Resources.Spin_1s_200px), turned once a second while it plays.
    /// </summary>
    public class GifImage : Image
    {
        private readonly RotateTransform _rotation = new RotateTransform();

        public GifImage()
        {
            using (var stream = new MemoryStream())
            {
                AppResources.Spin_1s_200px.Save(stream, ImageFormat.Png);
                // BitmapCacheOption.OnLoad decodes the image at once, so the stream can be
                // disposed when the using block ends.
                Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }

            Width = Height = 48;
            // The centre is the pivot, so the 48×48 image turns in place and not about its
            // top-left corner.
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = _rotation;
        }

        public void Play() =>
            _rotation.BeginAnimation(RotateTransform.AngleProperty,
                new DoubleAnimation(0, 360, TimeSpan.FromSeconds(1)) { RepeatBehavior = RepeatBehavior.Forever });

        /// <summary>
        /// Passing null removes the animation, and the angle returns to its base value of 0.
        /// </summary>
        public void Pause() =>
            _rotation.BeginAnimation(RotateTransform.AngleProperty, null);
    }
}
