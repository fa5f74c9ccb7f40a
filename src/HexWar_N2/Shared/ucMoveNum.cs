/*
 * Animated count marker for a TileLink. StartMoving slides it to its parent's origin; it then
 * snaps back to its start and tells the link and the destination tile to update.
 */
using CocosSharp;
using HexLib;

namespace HexWar_N2.Shared
{
  public class ucMoveNum : CCNode
  {
    TileLink tileLink;
    CCLabel txt;
    CCPoint initPosition;
    CCSprite circle;

    public ucMoveNum(TileLink tileLink, int X, int Y)
    {
      this.tileLink = tileLink;

      circle = new CCSprite(CocosHelper.getFrame("circle"));
      AddChild(circle);

      txt = CocosHelper.createLabel("1", 16f);
      AddChild(txt);

      initPosition = new CCPoint(X, Y);
      Position = initPosition;

      Visible = false;
    }

    public void StartMoving()
    {
      RunActions(
        new CCMoveTo(GameHelper.AnimationDuration, new CCPoint(0,0)),
        new CCCallFuncN(delegate (CCNode x)
        {
          MoveComplete();
        }));
    }

    void MoveComplete()
    {
      // Reset first, so the next move starts again from (X, Y).
      Position = initPosition;
      tileLink.HideNum();
      tileLink.tileDestination.UpdateMoveResult();
    }

    public void setNum(int num)
    {
      txt.Text = num.ToString("0");
    }

    public void SetFill(CCColor3B b)
    {
      circle.Color = b;
    }
  }
}
