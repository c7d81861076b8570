/*
 * Chooses the UI language and loads translated control texts from XML files embedded in the
 * assembly. The choice lives in one static field whose enum value also indexes langList, and it is
 * persisted through the application settings. ReadResource uses whatever the field holds when it
 * is called, so GetLanguageStored or SetCurrentLanguage has to run first for a saved choice to
 * take effect.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Globalization;


namespace DP12_PC
{
    public class MulLanguage
    {
        public enum mulLangType
        { 
            mulLangType_zh_CN = 0,
            mulLangType_en,
            mulLangType_max,
        }

        /// <summary>
        /// Order must match mulLangType, because the enum value is used directly as the index.
        /// </summary>
        static string[] langList = new string[] {"zh-CN","en"};

        //Function Define
        private static mulLangType _mulLangType = mulLangType.mulLangType_zh_CN;

        public static mulLangType MultiLangeTypeCurrent 
        {
            get 
            {
                // Reading this property on the Flux platform overwrites the stored field with
                // English, so later ReadResource calls also use English.
                if (Plat.CurPlat == Plat.PlatType.Plat_Flux)                
                    _mulLangType = mulLangType.mulLangType_en;
                
                return _mulLangType;
            }
        }

        public static void GetLanguageStored()
        {
            if (Plat.CurPlat == Plat.PlatType.Plat_Flux)
            {
                _mulLangType = mulLangType.mulLangType_en;
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    // If the saved value matches neither code, the installed UI culture decides,
                    // and the result is written back and saved.
                    if (Properties.Settings.Default.MulLang.Equals(langList[i]))
                    {
                        _mulLangType = (MulLanguage.mulLangType)i;
                        return;
                    }
                }

                //检测本地语言环境
                if (CultureInfo.InstalledUICulture.Name.Equals("zh-CN"))
                {
                    Properties.Settings.Default.MulLang = langList[(int)mulLangType.mulLangType_zh_CN];
                    _mulLangType = mulLangType.mulLangType_zh_CN;
                }
                else
                {
                    Properties.Settings.Default.MulLang = langList[(int)mulLangType.mulLangType_en];
                    _mulLangType = mulLangType.mulLangType_en;
                }

                Properties.Settings.Default.Save();
            }

        }
        public static void SetCurrentLanguage(mulLangType inLang)
        {
            // An unchanged selection returns early and skips the settings save.
            if (inLang.Equals(_mulLangType))
                return;

            _mulLangType = inLang;

            Properties.Settings.Default.MulLang = langList[(int)_mulLangType];
            Properties.Settings.Default.Save();
        }

        public static Hashtable ReadResource(string frmName)
        {
            Hashtable hash = new Hashtable();
 
            //坑..嵌入
            XmlReader XmlRd = null;
            Assembly assembly = Assembly.GetExecutingAssembly();
            // For English this opens the resource DP12_PC.LangResource_en.xml.
            Stream stream = assembly.GetManifestResourceStream("DP12_PC.LangResource_" + langList[(int)_mulLangType] + ".xml");
            XmlTextReader textRd = new XmlTextReader(stream);//加载XML
            textRd.XmlResolver = null;
            XmlRd = textRd;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(XmlRd);
            XmlNode xn = xmlDoc.DocumentElement;
            // Selects each Control under the Controls element of the Form whose Name child equals
            // frmName; frmName is inserted verbatim into the XPath.
            XmlNodeList forms = xn.SelectNodes("Form[Name='" + frmName + "']/Controls/Control");//选中所有的节点

            foreach (XmlNode node in forms)
            {
                try
                {
                    XmlNode name = node.SelectSingleNode("@name");
                    XmlNode text = node.SelectSingleNode("@text");
                    if (name != null)
                    {
                        // Keys are lowercased, so lookups must lowercase too; a repeated name
                        // makes Hashtable.Add throw ArgumentException, which the FormatException
                        // handler does not catch.
                        hash.Add(name.InnerText.ToLower(), text.InnerText);
                    }
                }
                catch (FormatException ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            XmlRd.Close();
            return hash;
        }
    }
}
