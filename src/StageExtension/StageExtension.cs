/*
 * Non-generic subclasses of ReorderableArray, one per element type the stage scripts use. They let
 * Unity serialize these lists as fields and let the Reorderable attribute draw them in the
 * inspector.
 */
using UnityEngine;
using Malee;
using EscapeSystem;
using TweenExtension;

namespace StageExtension {
    [System.Serializable]
    public class GameObjectList : ReorderableArray<GameObject>{}

    [System.Serializable]
    public class TransformList : ReorderableArray<Transform>{};
    [System.Serializable]
    public class BgObjEventList : ReorderableArray<BgObjEvent>{};
    /// <summary>
    /// Wraps one list, so a ReorderableArray of it gives a list of lists, as in
    /// BgObjEventMultiList.
    /// </summary>
    [System.Serializable]
    public class BgObjEventSubList {
        [SerializeField][Reorderable]
        private BgObjEventList list;

        public BgObjEvent this[int index] {
            get {
                // An unassigned list reads as empty: the indexer returns null and Count returns 0.
                if (list == null) { return null; }
                return list[index];
            }
        }

        public int Count {
            get {
                return (list == null) ? 0 : list.Count;
            }
        }
    };
    [System.Serializable]
    public class BgObjEventMultiList : ReorderableArray<BgObjEventSubList>{};

    [System.Serializable]
    public class UpObjEventList : ReorderableArray<UpObjEvent>{}
    [System.Serializable]
    public class TweenObjectList : ReorderableArray<TweenObject>{}

    [System.Serializable]
    public class SpriteList : ReorderableArray<Sprite>{}
    [System.Serializable]
    public class SpriteRenderList : ReorderableArray<SpriteRenderer> { }

    [System.Serializable]
    public class Collider2DList : ReorderableArray<Collider2D> { }

    [System.Serializable]
    public class ButtonSpriteList : ReorderableArray<ButtonSprite>{}
    [System.Serializable]
    public class ButtonTextMeshList : ReorderableArray<ButtonTextMesh>{}

    [System.Serializable]
    public class ColorList : ReorderableArray<Color>{}

    [System.Serializable]
    public class AnimatorList : ReorderableArray<Animator>{}

    [System.Serializable]
    public class StringList : ReorderableArray<string>{}

    [System.Serializable]
    public class IntList : ReorderableArray<int>{}

    [System.Serializable]
    public class FloatList : ReorderableArray<float>{}

    /// <summary>
    /// UnityEvent subclasses taking a float or a Color; without an access modifier they are
    /// internal to the assembly.
    /// </summary>
    [System.Serializable]
    class ChangeAlpha : UnityEngine.Events.UnityEvent<float>{}
    [System.Serializable]
    class ChangeColor : UnityEngine.Events.UnityEvent<Color>{}

}
