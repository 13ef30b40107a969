/*
 * A component that only holds a list of sprites assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class TankPassivitySprite : MonoBehaviour
{
    public List<Sprite> passivitySpritesList = new List<Sprite>();
}
