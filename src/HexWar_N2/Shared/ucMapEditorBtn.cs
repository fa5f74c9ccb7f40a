/*
 * Centred map-editor sprite button with its own touch test.
 */
using CocosSharp;
using HexLib;
using System;

namespace HexWar_N2.Shared
{
  class ucMapEditorBtn : CCSprite
  {
    public ucMapEditorBtn(string name) : base(CocosHelper.getFrame(name))
    {
      AnchorPoint = new CCPoint(0.5f, 0.5f);
    }

    public bool isCollision(CCTouch touch)
    {
      // The hit area is an 80-by-80 square around Position.
      if (Math.Abs(PositionX - touch.Location.X) > 40f || Math.Abs(PositionY - touch.Location.Y) > 40f) return false;
      return true;
    }
  }
}
