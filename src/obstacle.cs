/*
 * A single obstacle that can rescale itself at Start and reports player collisions to its
 * obstacles manager through bump.
 */
using UnityEngine;

public class obstacle : MonoBehaviour
{
    public obstacles obstacles;

    [SerializeField]
    private float minscale = 1.5f, maxscale = 5;
    [SerializeField]
    private bool rescale = true;
    void Start()
    {
        if (rescale)
        {
            // minscale is added on top of a range that already starts at minscale. With 1.5 and 5,
            // the uniform scale ends up between 3 and 6.5.
            float scale = minscale + Random.Range(minscale,maxscale);

            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject == obstacles.playgame.playercontroller.player)
        {
            obstacles.bump();
        }
    }
}
