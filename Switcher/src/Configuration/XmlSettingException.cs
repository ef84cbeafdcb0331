/*
 * Reports a failure to read XML settings and can carry the raw XML that was being read. When that
 * XML is present, ToString adds it under a header after the usual exception text, so logs show the
 * content that failed.
 */
using System;
using System.Text;

namespace Switcher.Configuration
{
    /// <summary>
    /// Provides information about XML settings read error.
    /// </summary>
    public class XmlSettingException : Exception
    {
        /// <summary>
        /// Set only through the four-argument constructor; otherwise it stays null.
        /// </summary>
        private readonly string _xmlContent;

        public XmlSettingException()
        {
        }

        public XmlSettingException(string message)
            : base(message)
        {
        }

        public XmlSettingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public XmlSettingException(string message, Exception innerException, string xmlContent)
            : base(message, innerException)
        {
            _xmlContent = xmlContent;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(base.ToString());

            // Without XML content, the output is exactly the base exception text.
            if (_xmlContent != null)
            {
                builder.AppendLine();
                builder.AppendLine("--- Configuration XML ---");
                builder.AppendLine(_xmlContent);
            }

            return builder.ToString();
        }
    }
}
