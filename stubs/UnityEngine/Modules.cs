// Stands in for the Unity engine's UI, event system, scene management and tilemap modules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action calls;

            public void AddListener(Action call) => this.calls += call;

            public void Invoke() => this.calls?.Invoke();
        }
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class RectMask2D : MonoBehaviour
    {
        /// <summary>Left, bottom, right, top.</summary>
        public Vector4 padding;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>
        /// This stub answers from a flag that EngineHost sets, unlike Unity, which raycasts the
        /// pointer against the UI.
        /// </summary>
        public bool IsPointerOverGameObject() => EngineHost.PointerOverUI;
    }

    /// <summary>Pointer handlers that the host calls when it clicks the object.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Action pointerEnter;
        public Action pointerClick;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadLater(sceneBuildIndex);

        public static void LoadScene(string sceneName) => EngineHost.LoadLater(sceneName);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    /// <summary>Hexagon cells, point top, with odd rows shifted half a cell to the right.</summary>
    public class Tilemap : Behaviour
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public BoundsInt cellBounds => this.tiles.Count == 0 ? new BoundsInt() : new BoundsInt
        {
            min = new Vector3Int(this.tiles.Keys.Min(c => c.x), this.tiles.Keys.Min(c => c.y), this.tiles.Keys.Min(c => c.z)),
            max = new Vector3Int(this.tiles.Keys.Max(c => c.x) + 1, this.tiles.Keys.Max(c => c.y) + 1, this.tiles.Keys.Max(c => c.z) + 1),
        };

        public void SetTile(Vector3Int position, TileBase tile) => this.tiles[position] = tile;

        public TileBase GetTile(Vector3Int position) => this.tiles.TryGetValue(position, out var tile) ? tile : null;

        /// <summary>
        /// This stub uses a fixed spacing of one unit across and 0.75 up per row and ignores any
        /// Grid or transform, unlike Unity, which takes cell size and layout from the parent Grid.
        /// </summary>
        public Vector3 GetCellCenterWorld(Vector3Int position) =>
            new Vector3(position.x + ((position.y & 1) == 1 ? 0.5f : 0f), position.y * 0.75f, 0f);
    }
}
