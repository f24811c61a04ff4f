/*
 * House-ads provider that is always ready, asks GuiBase to show the big house ad screen and then
 * reports success straight away.
 */
using System;
class ZenmerexHouseAdsProvider : AbstractAdsProvider {

  public ZenmerexHouseAdsProvider() {
  }

  public override void InitInternal(VideoAdEvent eventConfig, String place) {
    base.InitInternal(eventConfig, place);
  }

  public override bool IsReady(VideoAdsPlace place) {
    return true;
  }

  public override bool IsShowing() {
    return false;
  }

  public override void Show(UnityAdManager manager, VideoAdsPlace place, OnAdFinished onFinished) {
    GuiBase.ShowBigHouseAds();
    onFinished(true);
  }
}
