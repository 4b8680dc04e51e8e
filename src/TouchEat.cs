/*
 * When the mouse is released, casts a ray through the pointer, converts the hit point to painter
 * UV and stamps eatShapeTex there, then logs how complete the painter is. Touches in the Began and
 * Moved phases translate this object opposite to the finger's movement.
 */
using UnityEngine;
using UnityEngine.UI;
public class TouchEat: MonoBehaviour
{
    public Painter painter;
    public Camera camera;
    public  Texture2D eatShapeTex;
    void Start()
    {
       
    }
    private  float speed = 1f;
    // Update is called once per frame
    void Update()
    {
  
        if (Input.GetMouseButtonUp(0)) {
            // If this object has no Camera, the public camera field is replaced by Camera.main on
            // every release.
            if (this.GetComponent<Camera>() == null) {
                camera = Camera.main;
            }
            RaycastHit hit;
            Ray ray = (this.GetComponent<Camera>() != null ? this.GetComponent<Camera>() : camera).ScreenPointToRay(Input.mousePosition);
            // Physics.Raycast only hits 3D colliders, so the painted object needs one.
            if(Physics.Raycast(ray,out hit)){
                Vector2 uv = painter.SpriteHitPoint2UV (hit.point);

               painter.DrawTexture (eatShapeTex, uv.x, uv.y);

            }
            // Completion is logged on every release, whether or not the ray hit.
            Debug.Log ("current complete" + painter.getCompletePercent ());

        }

        // 单指触摸
        if (Input.touchCount > 0)
        {
            // 按下阶段
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // 获取用户的手指移动值
                Vector2 touchDeltaPos = Input.GetTouch(0).deltaPosition;

                // 根据手指移动值移动当前摄像机的方法
                transform.Translate(-touchDeltaPos.x * speed, -touchDeltaPos.y * speed,0);
            }
        }

        // 单指触摸
        if (Input.touchCount > 0)
        {
            // 按着阶段
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // 获取用户的手指移动值
                Vector2 touchDeltaPos = Input.GetTouch(0).deltaPosition;

                // 根据手指移动值移动当前摄像机的方法
                transform.Translate(-touchDeltaPos.x * speed, -touchDeltaPos.y * speed,0);
            }
        }

    }
}
