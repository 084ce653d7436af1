/*
 * Plays container items one at a time with a scale-and-move tween. A hero reward pauses the
 * sequence and raises OnHeroItem. Continue then resumes by preparing the paused item and playing
 * its tween directly.
 */
using UnityEngine;

public class ChestRewardAnimater : ContainerAnimHelper
{
    public delegate void OnHeroItemDele(ChestRewardItem rewardData);

    public event OnHeroItemDele OnHeroItem;

    public ChestRewardAnimater(SUIFactoryContainer container)
        : base(container)
    {
    }

    protected override void ScaleToSmall()
    {
        currentItem = container.GetItem(itemIndexToPlay);
        if (currentItem == null)
        {
            // No item at the current index means the sequence has finished, so completion is
            // reported.
            InvokeAllCompleteEvent();
            return;
        }

        // Every item is expected to be a TreasureRewardItem here.
        TreasureRewardItem item = currentItem as TreasureRewardItem;
        if ((RewardID)item.RewardItemData.rewardType == RewardID.Hero)
        {
            Pause();
            if (OnHeroItem != null)
            {
                OnHeroItem(item.RewardItemData);
            }

            return;
        }

        InternalScaleToSmall();
    }

    protected void InternalScaleToSmall()
    {
        // The slot position is saved before the item snaps to the container origin. The item then
        // scales over 0.2s and moves back to its slot over 0.5s.
        Vector3 localPosition = currentItem.transform.localPosition;
        currentItem.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(currentItem.gameObject, true);
        TweenScale tween = TweenScale.Begin(currentItem.gameObject, 0.2f, new Vector3(smallScale, smallScale, smallScale));
        iTween.MoveTo(currentItem.gameObject, iTween.Hash("position", localPosition, "islocal", true, "time", 0.5f));
        // The last argument makes the handler one-shot, so it fires once for this tween.
        EventDelegate.Add(tween.onFinished, OnScaleToSmallFinished, true);
    }

    public override void Continue()
    {
        _paused = false;
        PrepareItem();

        // The hero check in ScaleToSmall is skipped here, so the paused item plays instead of
        // pausing again.
        InternalScaleToSmall();
    }

    protected override void OnScaleToNormalFinished()
    {
        base.OnScaleToNormalFinished();
    }
}
