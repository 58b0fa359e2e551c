using System.Globalization;
using System.Linq;
using UnityEngine;

// Plays the example's levels, as the example does
static class Play
{
    public static void Level(LevelIds level, LangValue lang = LangValue.English)
    {
        Load(level, lang);
        // One frame, so the level's objects start before the test goes on.
        Engine.Frame();
    }

    // Loads the level without starting it, for a test to set a field as the inspector would
    public static void Load(LevelIds level, LangValue lang = LangValue.English)
    {
        // The invariant culture gives "1,000" and decimal points on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // Registered after Reset, so the levels survive the reset.
        Levels.Register();
        Language.lang = lang;
        Engine.LoadLevel((int)level);
    }

    public static void Click(float x, float y)
    {
        Engine.Click(x, y);
        Engine.Frame();
    }

    public static T Find<T>(string name) where T : Component
    {
        return Engine.Find(name).GetComponent<T>();
    }

    public static bool Heard(string clip)
    {
        return Engine.Heard.Any(h => h.Clip == clip);
    }

    public static Drawn Drew(string text)
    {
        return Engine.Drawn.FirstOrDefault(d => d.Text == text);
    }
}
