/*
 * Polls the keyboard each frame through `AssetDB.GetKBKey` and replaces the whole
 * `InputContainer`, so the press and release flags last a single frame.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour, IInputManager
{
    // SERIALIZED VARS
    [SerializeField] private InputContainer _input;

    // PUBLIC ATTRIBS [Not Serialized]
    public InputContainer input { get { return _input; } }

    // BUILT IN FUNCTIONS
    void Update()
    {
        int l = Input.GetKey(AssetDB.GetKBKey(InputMap.Left)) ? 1 : 0;
        int r = Input.GetKey(AssetDB.GetKBKey(InputMap.Right)) ? 1 : 0;
        // The axis comes from opposing keys: right alone gives 1, left alone gives -1, and both or
        // neither give 0.
        float h = r - l;

        int u = Input.GetKey(AssetDB.GetKBKey(InputMap.Up)) ? 1 : 0;
        int d = Input.GetKey(AssetDB.GetKBKey(InputMap.Down)) ? 1 : 0;
        float v = u - d;

        // `verticalPress` reuses the Up key and is true only on the frame it goes down, while
        // `jumpHeld` stays true as long as the key is held.
        _input = new InputContainer
        {
            horizontal = h,
            vertical = v,

            jumpDown = Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Jump)),
            jumpUp = Input.GetKeyUp(AssetDB.GetKBKey(InputMap.Jump)),
            jumpHeld = Input.GetKey(AssetDB.GetKBKey(InputMap.Jump)),

            togglePress = Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Toggle)),
            dashPress = Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Dash)),

            verticalPress = Input.GetKeyDown(AssetDB.GetKBKey(InputMap.Up))
        };
    }

}
