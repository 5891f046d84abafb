using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stores pre-loaded fonts so that they do not need to be loaded for each component that uses them.
/// </summary>
public static class FontStore
{
    /// <summary>
    /// Searched linearly and grown by one slot per new font, so each add copies the whole array.
    /// </summary>
    static SpriteFont[] fonts = new SpriteFont[0];

    /// <summary>
    /// Fetches the SpriteFont instance for a particular font XML document.
    /// </summary>
    /// <param name="fontDef">The font XML document to fetch the SpriteFont instance for.</param>
    /// <returns>Returns the SpriteFont instance for the given XML document.</returns>
    public static SpriteFont GetFont(TextAsset fontDef)
    {
        // A null definition returns null and adds nothing to the cache.
        if (fontDef == null)
            return null;
        
        for (int i = 0; i < fonts.Length; i++)
        {
            // Matched by TextAsset reference, not by name. A different asset with the same
            // contents is parsed again.
            if (fonts[i].fontDef == fontDef)
            {
                // if the user presses "play" in the middle of editing a font, the font is reloaded
                if (!Application.isPlaying)
                    fonts[i] = new SpriteFont(fontDef);
                
                return fonts[i];
            }
        }
        // if the font has not been found, then
        // it hasn't been parsed.
        SpriteFont font = new SpriteFont(fontDef);
        AddFont(font);
        return font;
    }

    static void AddFont(SpriteFont f)
    {
        SpriteFont[] temp = new SpriteFont[fonts.Length + 1];
        fonts.CopyTo(temp, 0);
        temp[fonts.Length] = f;
        fonts = temp;
    }
}

/// <summary>
/// Stores a character and information about how the char is to be rendered within a sprite text string.
/// </summary>
public struct SpriteChar
{
	/// <summary>
	/// The character ID (as defined in the XML file).
	/// </summary>
    public int id;
	
	/// <summary>
	/// The U, V, W and H values for this character.
	/// </summary>
    public Rect UVs;
	
	/// <summary>
	/// The x offset to apply when drawing the character.
	/// </summary>
    public float xOffset;
	
	/// <summary>
	/// The y offset to apply when drawing the character.
	/// </summary>
    public float yOffset;
	
	/// <summary>
	/// The xAdvance for the character.
	/// </summary>
    public float xAdvance;

	/// <summary>
	/// A dictionary of character kernings (the gap to use after a certain character).
	/// </summary>
    public Dictionary<char, float> kernings;

    /// <summary>
	/// Returns the kerning for the character given the 'previous' character
	/// </summary>
	/// <param name='prevChar'>
	///The previous character
	/// </param>
    public float GetKerning(char prevChar)
    {
        if (kernings == null)
            return 0;
        
        float amt = 0;
        // TryGetValue sets amt to 0 when there is no entry, so unlisted pairs get no kerning.
        kernings.TryGetValue(prevChar, out amt);
        return amt;
    }
}

/// <summary>
/// Keeps a font definition asset; FontStore caches one per asset.
/// </summary>
public class SpriteFont
{
    /// <summary>
    /// The font definition this font was made from.
    /// </summary>
    public TextAsset fontDef;

    public SpriteFont(TextAsset def)
    {
        fontDef = def;
    }
}
