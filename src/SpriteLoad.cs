/*
 * Holds a sprite atlas and sprite name, and gives lazy, cached access to the SpriteRenderer on the
 * same object.
 */
using UnityEngine;

public class SpriteLoad : MonoBehaviour
{
    public UnityEngine.U2D.SpriteAtlas spriteAtlas;
    public string spriteName;
    SpriteRenderer m_sr;
    public SpriteRenderer sr {
        get {
            if (m_sr == null) {
                m_sr = GetComponent<SpriteRenderer>();
            }
            return m_sr;

        } }
}
