/*
 * Reads a fixed-path XML language list and rewrites its flags so that one language becomes
 * installed and default. Main loads the document once and passes the same in-memory XmlDocument to
 * each converter. Arguments are handled in order, so when several arguments name languages, the
 * last conversion applied decides the default. Each conversion saves the whole file right away.
 */
using System;
using System.Linq;
using System.Xml;


namespace langSwitcher
{
    class Program
    {
        static void Main(string[] args)
        {
            //INITIALIZATION
            XmlDocument langs = new XmlDocument();
            // When the file is absent there is nothing to switch, so nothing is written.
            if(System.IO.File.Exists(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml"))
            {
                langs.Load(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml");
            }
            else
            {
                return;
            }

            //PROCESSING
            foreach (string arg in args)
            {
                // The match is a case-insensitive substring test, so "--English" also counts. An
                // argument containing both words runs both conversions, with Spanish last, so
                // Spanish ends up as the default.
                if (arg.ToLower().Contains("english"))
                    {
                        convertToEnglish(langs);
                    }
                if(arg.ToLower().Contains("spanish"))
                {
                        convertToSpanish(langs);
                }
            }
        }


        /// <summary>
        /// Marks en-US as installed and default, and clears the default flag of every other entry.
        /// </summary>
        static void convertToEnglish(XmlDocument langFile)
        {
            XmlNodeList langFields = langFile.SelectNodes("/supported_langs/lang/*");

            XmlNode isoName = null;
            XmlNode isDefault = null;
            XmlNode isInstalled = null;
            // Child fields are collected in document order across all lang elements, not grouped
            // per parent. Element names are matched by substring, so any name containing "default"
            // is taken as the default flag.
            foreach (XmlNode langField in langFields)
            {
                if (langField.Name.ToLower().Contains("default"))
                {
                    isDefault = langField;
                }
                if (langField.Name.ToLower().Contains("langincluded"))
                {
                    isInstalled = langField;
                }
                if (langField.Name.ToLower().Contains("iso_name"))
                {
                    isoName = langField;
                }
                // A group is acted on only once all three fields have been seen. A lang element
                // lacking one field has its other fields overwritten by the next element's fields,
                // so that element is left unchanged.
                if (isoName != null && isDefault != null && isInstalled != null)
                {
                    // Values are tested with case-sensitive Contains, so only "False" and "True"
                    // with that capitalization are recognised.
                    if (isoName.InnerText.Contains("en-US") && isInstalled.InnerText.Contains("False"))
                    {
                        isInstalled.InnerText = "True";
                    }
                    if (isoName.InnerText.Contains("en-US") && isDefault.InnerText.Contains("False"))
                    {
                        isDefault.InnerText = "True";
                    }
                    // Example: if es-ES has default True and en-US has default False, es-ES
                    // becomes False and en-US becomes True.
                    if (!isoName.InnerText.Contains("en-US") && isDefault.InnerText.Contains("True"))
                    {
                        isDefault.InnerText = "False";
                    }
                    // Clearing all three references makes the next three fields form a fresh
                    // group.
                    isoName = null;
                    isDefault = null;
                    isInstalled = null;
                }
            }
            // Overwrites the same file that Main loaded.
            langFile.Save(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml");
        }

        /// <summary>
        /// Mirror of convertToEnglish using es-ES; a change to one should be made to both.
        /// </summary>
        static void convertToSpanish(XmlDocument langFile)
        {
            XmlNodeList langFields = langFile.SelectNodes("/supported_langs/lang/*");

            XmlNode isoName = null;
            XmlNode isDefault = null;
            XmlNode isInstalled = null;
            foreach (XmlNode langField in langFields)
            {
                if (langField.Name.ToLower().Contains("default"))
                {
                    isDefault = langField;
                }
                if (langField.Name.ToLower().Contains("langincluded"))
                {
                    isInstalled = langField;
                }
                if (langField.Name.ToLower().Contains("iso_name"))
                {
                    isoName = langField;
                }
                if (isoName != null && isDefault != null && isInstalled != null)
                {
                    if (isoName.InnerText.Contains("es-ES") && isInstalled.InnerText.Contains("False"))
                    {
                        isInstalled.InnerText = "True";
                    }
                    if (isoName.InnerText.Contains("es-ES") && isDefault.InnerText.Contains("False"))
                    {
                        isDefault.InnerText = "True";
                    }
                    if (!isoName.InnerText.Contains("es-ES") && isDefault.InnerText.Contains("True"))
                    {
                        isDefault.InnerText = "False";
                    }
                    isoName = null;
                    isDefault = null;
                    isInstalled = null;
                }
            }
            langFile.Save(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml");
        }
    }
}
