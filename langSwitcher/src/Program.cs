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
                // Each argument is checked for both languages, and each call saves the file. If
                // both are given, the later call decides the default.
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


        static void convertToEnglish(XmlDocument langFile)
        {
            langFile.CreateNavigator();
            XmlNodeList lcNodes = langFile.SelectNodes("/supported_langs/lang/*");

            XmlNode engName = null;
            XmlNode isDefault = null;
            XmlNode isInstalled = null;
            foreach (XmlNode langNode in lcNodes)
            {
                // Element names are matched as lower-cased substrings, so any name containing
                // "default" counts.
                if (langNode.Name.ToLower().Contains("default"))
                {
                    isDefault = langNode;
                }
                if (langNode.Name.ToLower().Contains("langincluded"))
                {
                    isInstalled = langNode;
                }
                if (langNode.Name.ToLower().Contains("iso_name"))
                {
                    engName = langNode;
                }
                // The XPath result flattens the children of every lang element into one list in
                // document order. A language is handled once its three fields have all been seen,
                // so each lang element needs all three.
                if (engName != null && isDefault != null && isInstalled != null)
                {
                    // The ISO name and the flag text are matched as case-sensitive substrings. A
                    // flag that reads exactly "False" or "True" is rewritten, and other spellings
                    // are left alone.
                    if (engName.InnerText.Contains("en-US") && isInstalled.InnerText.Contains("False"))
                    {
                        isInstalled.InnerText = "True";
                    }
                    if (engName.InnerText.Contains("en-US") && isDefault.InnerText.Contains("False"))
                    {
                        isDefault.InnerText = "True";
                    }
                    // Clearing every other default leaves en-US as the only default.
                    if (!engName.InnerText.Contains("en-US") && isDefault.InnerText.Contains("True"))
                    {
                        isDefault.InnerText = "False";
                    }
                    // Reset so the next language's fields are not paired with this one's.
                    engName = null;
                    isDefault = null;
                    isInstalled = null;
                }
            }
            // Writes the file back even when no flag changed.
            langFile.Save(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml");
        }

        static void convertToSpanish(XmlDocument langFile)
        {
            langFile.CreateNavigator();
            XmlNodeList lcNodes = langFile.SelectNodes("/supported_langs/lang/*");

            XmlNode engName = null;
            XmlNode isDefault = null;
            XmlNode isInstalled = null;
            foreach (XmlNode langNode in lcNodes)
            {
                if (langNode.Name.ToLower().Contains("default"))
                {
                    isDefault = langNode;
                }
                if (langNode.Name.ToLower().Contains("langincluded"))
                {
                    isInstalled = langNode;
                }
                if (langNode.Name.ToLower().Contains("iso_name"))
                {
                    engName = langNode;
                }
                if (engName != null && isDefault != null && isInstalled != null)
                {
                    if (engName.InnerText.Contains("es-ES") && isInstalled.InnerText.Contains("False"))
                    {
                        isInstalled.InnerText = "True";
                    }
                    if (engName.InnerText.Contains("es-ES") && isDefault.InnerText.Contains("False"))
                    {
                        isDefault.InnerText = "True";
                    }
                    // Leaves es-ES as the only default.
                    if (!engName.InnerText.Contains("es-ES") && isDefault.InnerText.Contains("True"))
                    {
                        isDefault.InnerText = "False";
                    }
                    engName = null;
                    isDefault = null;
                    isInstalled = null;
                }
            }
            langFile.Save(@"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml");
        }
    }
}
