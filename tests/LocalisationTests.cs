/*
 * Builds a string lookup once per system language, with English strings from the game's data and a
 * two-key French table. French is chosen only because it has a database, while German and Unknown
 * fall back to English. A key absent from the chosen table comes back as the key itself, with no
 * English fallback. "stars", a number in the French table, also comes back as its key in every
 * language.
 */
using Xunit;

using UnityEngine;

public class LocalisationTests : SceneTest
{
    [Fact]
    public void StringsComeFromTheSystemLanguageOrTheDefault()
    {
        SystemLanguage[] languages = { SystemLanguage.French, SystemLanguage.German, SystemLanguage.Unknown };
        foreach (SystemLanguage language in languages)
        {
            // Host.Reset clears the scene between passes, and Instance then answers like the
            // lookup just built.
            Host.Reset();
            Host.Language = language;
            GameObject go = Build("strings");
            NMTranslatedStringLookup strings = go.AddComponent<NMTranslatedStringLookup>();
            strings.languageDatabases[(int)SystemLanguage.English] = Data("strings/English.json");
            strings.languageDatabases[(int)SystemLanguage.French] = Text("French",
                "{\"world1_name\":\"Premiere lueur\",\"stars\":3}");
            go.active = true;

            bool french = language == SystemLanguage.French;
            Assert.Equal(french ? SystemLanguage.French : SystemLanguage.English, strings.Language);
            Assert.Equal(french ? "Premiere lueur" : "First Light", NMTranslatedStringLookup.Instance.Lookup("world1_name"));
            Assert.Equal(french ? "world2_name" : "Northern Sky", strings.Lookup("world2_name"));
            Assert.Equal("stars", strings.Lookup("stars"));
        }
        NMTranslatedStringLookup.Instance.Language = SystemLanguage.French;
        Assert.Equal("Premiere lueur", NMTranslatedStringLookup.Instance.Lookup("world1_name"));
    }
}
