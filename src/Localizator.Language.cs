using UnityEngine;

/// <summary>
/// Class for saving all enum and dictionaries for them
/// </summary>
public static partial class Localizator  {
    /// <summary>
    /// Enum for all languages of game
    /// </summary>
    public enum Language {English, Russian, German, French, Spanish, Portuguese, Polish};
}
