// The jokes file ServerActions downloads is a plist: a dict of levels, each a dict of heroes, each a dict
// with Zombie, Intro and Outro (inside every dict a <key> and its value alternate):
// <plist version="1.0"><dict><key>Level1</key><dict><key>Donkey</key><dict><key>Zombie</key><string>Walker</string>
// <key>Intro</key><string>...</string><key>Outro</key><string>...</string></dict>...</dict>...</dict></plist>
using System.Linq;
using System.Xml.Linq;

public static class PListManager
{
    public static string GetTextFromXml(bool isIntro, int level, int character, string[] characterNamesInXml, string[] zombieNamesInXml, ref string charJokeKey)
    {
        if (!Constants.WebServiceParameters.ZombiezJokesDownloaded)
        {
            return string.Empty;
        }

        XElement levels = XDocument.Load(Constants.WebServiceParameters.ZOMBIEZ_XML_DATA_PATH).Root.Element("dict");
        XElement hero = ValueOf(ValueOf(levels, "Level" + level), characterNamesInXml[character]);
        XElement text = ValueOf(hero, isIntro ? "Intro" : "Outro");
        if (text == null || text.Value == string.Empty)
        {
            return string.Empty;
        }

        XElement zombie = ValueOf(hero, "Zombie");
        if (zombie != null)
        {
            charJokeKey = zombie.Value;
        }
        return text.Value;
    }

    // the element that follows <key>key</key> in a dict
    private static XElement ValueOf(XElement dict, string key)
    {
        if (dict == null)
        {
            return null;
        }
        XElement keyElement = dict.Elements("key").FirstOrDefault(k => k.Value == key);
        return keyElement == null ? null : keyElement.ElementsAfterSelf().FirstOrDefault();
    }
}
