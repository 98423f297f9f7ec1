using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Speaker portraits of the dialog box, by the keys of DialogIcons. The keys and their offsets come
/// from the Resources text "DialogSpeakerPortraits" ({ "Portraits": [ { "Key": "Nate_portrait_1",
/// "OffsetTowardsCenter": 0 }, ... ] }); each sprite is the Resources sprite named by its key, or a
/// blank sprite when there is none.
/// </summary>
public static class DialogSpeakerPortraitDatabase
{
    public class Portrait
    {
        public Sprite Sprite;

        /// <summary>
        /// How far the portrait sits from its side of the box towards the centre.
        /// </summary>
        public float OffsetTowardsCenter;
    }

    private class PortraitRow
    {
        public string Key;
        public float OffsetTowardsCenter;
    }

    private class PortraitList
    {
        public List<PortraitRow> Portraits;
    }

    private static Dictionary<string, float> _offsets;
    private static Portrait _empty;

    public static Portrait Empty
    {
        get
        {
            if (_empty == null || _empty.Sprite == null)
            {
                _empty = new Portrait { Sprite = BlankSprite(), OffsetTowardsCenter = 0f };
            }
            return _empty;
        }
    }

    /// <summary>
    /// Null for a null, empty, "empty" or otherwise unknown key.
    /// </summary>
    public static Portrait GetSprite(string key)
    {
        if (_offsets == null)
        {
            _offsets = new Dictionary<string, float>();
            TextAsset data = Resources.Load<TextAsset>("DialogSpeakerPortraits");
            PortraitList list = JsonSerializer.Deserialize<PortraitList>(data.text, new JsonSerializerOptions { IncludeFields = true });
            foreach (PortraitRow row in list.Portraits)
            {
                _offsets[row.Key] = row.OffsetTowardsCenter;
            }
        }

        float offset;
        if (key == null || !_offsets.TryGetValue(key, out offset))
        {
            return null;
        }
        Sprite sprite = Resources.Load<Sprite>(key);
        if (sprite == null)
        {
            sprite = BlankSprite();
        }
        return new Portrait { Sprite = sprite, OffsetTowardsCenter = offset };
    }

    private static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
    }
}
