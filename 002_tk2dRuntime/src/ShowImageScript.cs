/*
 * Switches the sibling tk2dSprite to the sprite found by name in its collection.
 */
using UnityEngine;

public class ShowImageScript : MonoBehaviour {
   

    private void ShowImage(string name) {
        tk2dSprite sprite = (tk2dSprite)GetComponent("tk2dSprite");
        sprite.spriteId = sprite.GetSpriteIdByName(name);
        
    }
}
