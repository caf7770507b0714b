/*
 * Polls the added keys and the key mappings every frame and reports their state through
 * KeyBoardEvent; getInstance makes one shared instance on a GameObject that survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Events
{
    /// <summary>
    /// Watches the added keys each frame and raises KeyBoardEvent with DOWN, PRESSED (held) and UP.
    /// A mapped key reports the key it is mapped to.
    /// </summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        static KeyboardEventSystem instance;

        public event UnityAction<KeyboardEventType, KeyCode> KeyBoardEvent;

        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<KeyCode, KeyCode> map = new Dictionary<KeyCode, KeyCode>();

        public static KeyboardEventSystem getInstance()
        {
            if (instance == null)
                instance = ComponentExtensions.NewSingleton<KeyboardEventSystem>();
            return instance;
        }

        public void addKey(KeyCode[] newKeys)
        {
            foreach (KeyCode key in newKeys)
            {
                // Duplicates are skipped, so a plain key raises each event once per frame.
                if (!keys.Contains(key))
                    keys.Add(key);
            }
        }

        public void addMap(KeyCode from, KeyCode to)
        {
            // A later mapping from the same key replaces the earlier one; a key that is both added
            // and mapped is reported twice, once as itself and once as its target.
            map[from] = to;
        }

        void Update()
        {
            foreach (KeyCode key in keys)
                check(key, key);
            foreach (KeyValuePair<KeyCode, KeyCode> pair in map)
                check(pair.Key, pair.Value);
        }

        void check(KeyCode key, KeyCode reported)
        {
            if (KeyBoardEvent == null)
                return;
            // DOWN replaces PRESSED on the frame the key goes down; UP is tested on its own
            // because it comes on the release frame.
            if (Input.GetKeyDown(key))
                KeyBoardEvent(KeyboardEventType.DOWN, reported);
            else if (Input.GetKey(key))
                KeyBoardEvent(KeyboardEventType.PRESSED, reported);
            if (Input.GetKeyUp(key))
                KeyBoardEvent(KeyboardEventType.UP, reported);
        }
    }
}
