/*
 * Drives one falling food item. Each frame it counts as eaten when it comes close enough to the
 * mouse_pos object, or else it moves down. It removes itself from FoodManager's list and destroys
 * itself when eaten or when it drops below the visible area.
 */
using UnityEngine;

public class Food : MonoBehaviour {
    private float speed = 0.1f;
    private GameObject mousePosObj;
    private float distance;

	// Use this for initialization
	void Start () {
        mousePosObj = GameObject.Find("mouse_pos");
        // Catch radius follows the player's width: absolute x scale divided by 2.1, never below
        // 0.15; e.g. scale 1.0 gives about 0.476, and the absolute value covers a flipped,
        // negative x.
        distance = Mathf.Max(Mathf.Abs(FindObjectOfType<Player>().transform.localScale.x) / 2.1f, 0.15f);
	}
	
	// Update is called once per frame
	void Update () {
        if(Vector2.Distance(this.transform.position,mousePosObj.transform.position) < distance)
        {
            //ぶつかった！
            FindObjectOfType<FoodManager>().EatFood();
            FindObjectOfType<FoodManager>().MinusCurrentFood(this.gameObject);
            Destroy(this.gameObject);
        }
        else{
            //餌の落下
            Vector3 pos = this.transform.position;
            if(pos.y < - 4.25)
            {
                //見えなくなったので削除
                FindObjectOfType<FoodManager>().MinusCurrentFood(this.gameObject);
                Destroy(this.gameObject);
            }else{
                // Falls speed units per second, independent of frame rate through deltaTime.
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - speed * Time.deltaTime, this.transform.position.z);
            }
        }
	}
}
