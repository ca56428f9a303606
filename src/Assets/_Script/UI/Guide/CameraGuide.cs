/*
 * Guide_Enable creates the follow point that CameraFollow_InitGuide then places at the left end of
 * the range, handing it to the camera follower. Update moves the point toward the right end at
 * speed units per second until it arrives, then ends the guide step.
 * CameraFollow_ReturnBattleState stops the movement, restores battle following and ends the step.
 */
using UnityEngine;

/// <summary>
/// 指引镜头（挂在 CameraManager 上）：镜头改为跟随一个从 CF_RangeX 的左端走到右端的点，展示前方的街道，
/// 走到头时可自动进入下一步指引；回到战斗状态时重新跟随英雄
/// </summary>
public class CameraGuide : GuideStoryControler
{
    //镜头每秒移动的距离（真实时间：指引可能暂停游戏）
    public float speed = 5f;

    private Transform mFollowPoint;
    private float mEndX;
    private bool mMoving;

    public void Guide_Enable()
    {
        enabled = true;
        // The point is created once and parented to the camera object. Guide_Enable must run
        // before CameraFollow_InitGuide, which uses the point.
        if (mFollowPoint == null)
        {
            mFollowPoint = new GameObject("CameraGuidePoint").transform;
            mFollowPoint.parent = transform;
        }
    }

    public void CameraFollow_InitGuide(Vector2 range, bool now, bool autoNextGuide)
    {
        mAutoNextGuide = autoNextGuide;
        // range.x is the start x and range.y is the end x. The height is fixed at
        // CameraFollower.CameraY.
        mFollowPoint.position = new Vector3(range.x, CameraFollower.CameraY);
        mEndX = range.y;
        mMoving = true;
        CameraManager.Instance.CameraFollower.Init(mFollowPoint, now);
    }

    public void CameraFollow_ReturnBattleState(bool autoNextGuide)
    {
        mAutoNextGuide = autoNextGuide;
        mMoving = false;
        CameraManager.Instance.CameraFollower.ReturnBattleState();
        ShowGuideOver();
    }

    void Update()
    {
        if (!mMoving)
        {
            return;
        }
        Vector3 pos = mFollowPoint.position;
        // RealTime is not scaled by Time.timeScale, so the pan still moves while the game is
        // paused.
        pos.x = Mathf.MoveTowards(pos.x, mEndX, speed * RealTime.deltaTime);
        mFollowPoint.position = pos;
        // Exact comparison works because MoveTowards returns the target itself once it is within
        // one step.
        if (pos.x == mEndX)
        {
            mMoving = false;
            ShowGuideOver();
        }
    }
}
