/*
 * Pages a horizontal chapter strip on the level-select screen. Each page is 600 units wide, so
 * pages 0 to 3 sit at local x 0, -600, -1200 and -1800. LeftMove and RightMove shift a target
 * point by one page, and Update eases the strip toward it every frame. A swipe or the arrow
 * buttons pick the page, and PointReset keeps the page-indicator dots and chapter title in step
 * with curPage. The last page swaps the level info for the wenHao object.
 */
using UnityEngine;

public class UIMove : MonoBehaviour {

    /// <summary>
    /// Where Update is easing the strip to. Moves are applied to this target rather than to the
    /// current position, so a second swipe mid-animation still lands exactly on a page boundary.
    /// </summary>
    private Vector3 targetPoint = Vector3.zero;
    /// <summary>
    /// True once a drag has triggered a page move. OnPress clears it, so each press turns at most
    /// one page.
    /// </summary>
    private bool isTouch = false;
    private Transform myTransform;

    public GameObject levelINfo;
    public GameObject wenHao;
    public UISprite point01;
    public UISprite point02;
    public UISprite point03;
    public UISprite point04;

    public UILabel levelName;

    private int curPage = 0;

    public GameObject buttonLeft;
    public GameObject buttonRight;

	void Awake () {
        myTransform = this.transform;
	}

    void OnEnable()
    {
        if (Global.Instance == null)
        {
            return;
        }
        this.transform.GetComponent<BoxCollider>().enabled = false;
        this.transform.GetComponent<BoxCollider>().enabled = true;

        wenHao.SetActive(false);
        this.levelINfo.SetActive(true);
        // Opens on the page holding the furthest unlocked level, at 15 levels per page; e.g.
        // UnLockLevel 20 gives page 1 at x -600. Position and target are set together, so the
        // strip snaps there instead of sliding.
        if (Global.Instance.UnLockLevel < 15)
        {
            curPage = 0;
            myTransform.localPosition = new Vector3(0f, myTransform.localPosition.y, myTransform.localPosition.z);
            targetPoint = myTransform.localPosition;
        }
        else if (Global.Instance.UnLockLevel < 30)
        {
            curPage = 1;
            myTransform.localPosition = new Vector3(-600, myTransform.localPosition.y, myTransform.localPosition.z);
            targetPoint = myTransform.localPosition;
        }
        else
        {
            curPage = 2;
            myTransform.localPosition = new Vector3(-1200, myTransform.localPosition.y, myTransform.localPosition.z);
            targetPoint = myTransform.localPosition;
        }
        
        PointReset();
        // PointReset has already set the dots. This switch also decides which arrow buttons show,
        // hiding Left on the first page and Right on the last.
        switch (curPage)
        {
            case 0:
                point01.spriteName = "choose_2";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_1";
                NGUITools.SetActive(this.buttonLeft,false);
                NGUITools.SetActive(this.buttonRight,true);
                break;
            case 1:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_2";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_1";
                NGUITools.SetActive(this.buttonRight,true);
                NGUITools.SetActive(this.buttonLeft,true);
                break;
            case 2:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_2";
                point04.spriteName = "choose_1";
                NGUITools.SetActive(this.buttonRight,true);
                NGUITools.SetActive(this.buttonLeft,true);
                break;
            case 3:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_2";
                NGUITools.SetActive(this.buttonRight,false);
                NGUITools.SetActive(this.buttonLeft, true);
                break;
        }
    }

    void Start()
    {
        
    }

    void OnDrag(Vector2 _delta)
    {
        // Only the first drag event of a press counts, and only when its x movement exceeds 0.5.
        // Dragging right goes to the previous page, dragging left to the next.
        if (!this.isTouch)
        {
            if (_delta.x > 0.5f)
            {
                if (curPage != 0)
                {
                    LeftMove();
                }
            }
            else if (_delta.x < -0.5f)
            {
                RightMove();
            }
            this.isTouch = true;
        }
    }
    void OnPress(bool pressed)
    {
        this.isTouch = false;
    }

	private void Update ()
    {
        if (Vector3.Distance(myTransform.localPosition, targetPoint) > 1)
        {
            // Moves 5 × deltaTime of the remaining gap each frame (about 8% per frame at 60 fps)
            // and stops once within 1 unit.
            myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPoint, 5*Time.deltaTime);
        }
	}

    private void OnLeft()
    {
        this.LeftMove();
    }
    private void OnRight()
    {
        this.RightMove();
    }

    private void RightMove()
    {
        // Page 3 is the last. There the right arrow hides and wenHao replaces the level info,
        // which LeftMove restores when leaving that page.
        if (curPage == 3)
        {
            return;
        }
        curPage++;

        targetPoint = new Vector3(this.targetPoint.x - 600f, this.targetPoint.y, this.targetPoint.z);

        if (curPage == 3)
        {
            NGUITools.SetActive(this.buttonRight, false);

            this.wenHao.SetActive(true);
            this.levelINfo.SetActive(false);
        }
        else
        {
            NGUITools.SetActive(this.buttonRight, true);
        }
        NGUITools.SetActive(this.buttonLeft,true);
        PointReset();
    }
    private void LeftMove()
    {
        if (curPage == 0)
        {
            return;
        }

        if (wenHao.activeSelf)
        {
            wenHao.SetActive(false);
            this.levelINfo.SetActive(true);
        }

        curPage--;
        targetPoint = new Vector3(this.targetPoint.x + 600f, this.targetPoint.y, this.targetPoint.z);

        if (curPage == 0)
        {
            NGUITools.SetActive(this.buttonLeft, false);
        }
        else
        {
            NGUITools.SetActive(this.buttonLeft, true);
        }
        NGUITools.SetActive(this.buttonRight, true);
        PointReset();
    }

    private void PointReset()
    {
        switch(curPage)
        {
            case 0:
                point01.spriteName = "choose_2";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_1";
                this.levelName.text = "第1章 初露锋芒";
                break;
            case 1:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_2";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_1";
                this.levelName.text = "第2章 冰天雪地";
                break;
            case 2:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_2";
                point04.spriteName = "choose_1";
                this.levelName.text = "第3章 战场废墟";
                break;
            case 3:
                point01.spriteName = "choose_1";
                point02.spriteName = "choose_1";
                point03.spriteName = "choose_1";
                point04.spriteName = "choose_2";
                this.levelName.text = "第3章 战场废墟";
                break;
        }
    }
}
