using UnityEngine;

public class SpriteColorCopy : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer self;
    [SerializeField]
    private SpriteRenderer copy;

    // Update is called once per frame
    void Update () {
        if(self != null) {
            self.color = copy.color;
        }
    }
}
