/*
 * Value converter that picks a shared icon, the user image for true and the group image for false.
 * It only works one way.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace UserGroups.Converters
{
    public class UserGroupConverter : IValueConverter
    {
        /// <summary>
        /// Static, so every conversion returns the same two image instances.
        /// </summary>
        private static readonly BitmapImage _user = new BitmapImage(new Uri("../Resources/user.png", UriKind.Relative));
        private static readonly BitmapImage _group = new BitmapImage(new Uri("../Resources/groups.png", UriKind.Relative));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a boxed bool fails the cast, and a null value fails the
            // unboxing.
            return ((bool)value) ? _user : _group;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
