/*
 * Draws one hex tile for the board: a full hexagon sprite, an optional inner hexagon at 0.9 scale
 * that turns the outer one into a border ring, a special-type icon, a shadowed unit count, a
 * floating gain label, an explosion and a fog overlay. Visual state lives in fill, border and
 * borderThickness, and Update copies it onto the two hexagon sprites. The static AddUnitCount
 * tracks gain animations running across all tiles, and the last one to finish ends the turn.
 */
using HexLib;
using System;
using System.Linq;

namespace HexWar_N2.Shared
{
  public class ucTile : CocosSharp.CCNode
  {
    public Tile tile;

    CocosSharp.CCSprite littleTile;
    CocosSharp.CCSprite bigTile;
    CocosSharp.CCLabel txtNumShadow;
    CocosSharp.CCLabel txtNum;
    public CocosSharp.CCLabel txtGain;
    public CocosSharp.CCSprite explosion;
    CocosSharp.CCSprite imgSpecial;
    public CocosSharp.CCSprite imgFog;

    CocosSharp.CCColor3B fill;
    CocosSharp.CCColor3B border;
    /// <summary>
    /// Only compared with zero: a nonzero value means the border ring is drawn.
    /// </summary>
    float borderThickness;

    /// <summary>
    /// Shared by every tile: incremented when a gain animation starts and decremented when it
    /// finishes.
    /// </summary>
    public static int AddUnitCount;

    public ucTile(Tile tile)
    {
      fill = tile.team.normalFill;
      border = CocosSharp.CCColor3B.Black;
      borderThickness = 0;

      bigTile = new CocosSharp.CCSprite(CocosHelper.getFrame("hexagon"))
      {
        Color = tile.team.normalFill
      };
      AddChild(bigTile);

      littleTile = new CocosSharp.CCSprite(CocosHelper.getFrame("hexagon"))
      {
        Visible = false,
        Scale = 0.9f,
      };
      AddChild(littleTile);

      imgSpecial = new CocosSharp.CCSprite()
      {
        Visible = false,
        AnchorPoint = new CocosSharp.CCPoint(0.5f, 0.5f),
        Scale = 1.75f
      };
      AddChild(imgSpecial);

      txtNumShadow = CocosHelper.createLabel("1", 22f);
      txtNumShadow.Color = CocosSharp.CCColor3B.Black;
      // The black copy is added first and offset by (2, -2), so it renders beneath the white
      // number as a drop shadow.
      txtNumShadow.Position = new CocosSharp.CCPoint(2f, -2f);
      AddChild(txtNumShadow);

      txtNum = CocosHelper.createLabel("1", 22f);
      txtNum.Color = CocosSharp.CCColor3B.White;
      AddChild(txtNum);

      txtGain = CocosHelper.createLabel("+1", 16f);
      txtGain.Color = CocosSharp.CCColor3B.White;
      txtGain.Position = new CocosSharp.CCPoint(16f, 16f);
      txtGain.Visible = false;
      AddChild(txtGain);

      explosion = new CocosSharp.CCSprite()
      {
        Visible = false,
        AnchorPoint = new CocosSharp.CCPoint(0.5f, 0.5f)
      };

      // Z orders 2 and 6 keep the explosion and the fog above the hexagons and labels.
      AddChild(explosion, 2);

      imgFog = new CocosSharp.CCSprite();
      imgFog.SpriteFrame = CocosHelper.getFrame("tileFog");
      imgFog.Visible = false;
      imgFog.AnchorPoint = new CocosSharp.CCPoint(0.5f, 0.5f);
      AddChild(imgFog, 6);

      this.tile = tile;
    }

    public void setNum(int num)
    {
      txtNum.Text = num.ToString("0");
      txtNumShadow.Text = num.ToString("0");
      tile.UpdateColor();
    }

    public void setSpecialVisual(TileType special)
    {
      if (special.type == TileType.SpecialType.None)
      {
        border = CocosSharp.CCColor3B.Black;
        borderThickness = 0;

        imgSpecial.Visible = false;
      }
      else if (special.type == TileType.SpecialType.Darkness)
      {
        border = CocosSharp.CCColor3B.Black;
        borderThickness = 0;

        fill = CocosSharp.CCColor3B.Black;
        imgSpecial.Visible = false;

        // Outside editor mode, a darkness tile hides both hexagons and both number labels; in the
        // editor it stays drawn in black.
        if (!GameHelper.isEditorMode)
        {
          bigTile.Visible = false;
          littleTile.Visible = false;
          txtNumShadow.Visible = false;
          txtNum.Visible = false;
        }
      }
      else
      {
        border = special.Stroke;
        // Any nonzero thickness switches Update to the ringed look, with the type's stroke colour
        // as the border.
        borderThickness = 2.5f;

        imgSpecial.SpriteFrame = special.img;
        imgSpecial.Visible = true;
      }

      // For a capital, frames are reset before setCapital runs. With no border, bigTile ends as
      // tile_capital; with a border, littleTile does. The capital icon replaces the type icon.
      if (GameHelper.isCapital && tile.isCapital)
      {
        bigTile.SpriteFrame = CocosHelper.getFrame("hexagon");
        littleTile.SpriteFrame = CocosHelper.getFrame("tile_capital");
        imgSpecial.SpriteFrame = special.img_capital;
        imgSpecial.Visible = true;
        setCapital(true);
      }

      Update();
    }

    public void ExplosionAnimation()
    {
      explosion.Visible = true;
      explosion.RunActions(
        getAnimation(),
        new CocosSharp.CCCallFuncN(delegate (CocosSharp.CCNode node)
        {
          explosion.Visible = false;
        }));
    }

    static CocosSharp.CCRepeat getAnimation()
    {
      return new CocosSharp.CCRepeat(
        new CocosSharp.CCAnimate(
          new CocosSharp.CCAnimation(
            CocosHelper.spriteSheet.Frames.FindAll(delegate (CocosSharp.CCSpriteFrame x)
            {
              // Frames whose texture name starts with Explosion are sorted by that name and played
              // once, at 0.06 s each.
              return x.TextureFilename.StartsWith("Explosion");
            })
          .OrderBy(delegate (CocosSharp.CCSpriteFrame x)
          {
            return x.TextureFilename;
          }).ToList()
          , .06f)), 1);
    }

    public void GainAnimation(int numGain)
    {
      // The format gives +5 for 5, -3 for -3 and 0 for zero. Zero and negative gains use the
      // poison colour.
      txtGain.Text = numGain.ToString("+#;-#;0");
      if (numGain > 0)
        txtGain.Color = CocosSharp.CCColor3B.White;
      else
        txtGain.Color = Tile.poisonColor;

      // Reset because the previous run left the label 14 units higher.
      txtGain.Position = new CocosSharp.CCPoint(16f, 16f);
      txtGain.Visible = true;

      AddUnitCount++;

      txtGain.RunActions(
        new CocosSharp.CCMoveBy(GameHelper.AnimationDuration, new CocosSharp.CCPoint(0f, 14f)),
        new CocosSharp.CCCallFuncN(delegate (CocosSharp.CCNode x)
        {
          sbGain_Completed();
        }));
    }

    void sbGain_Completed()
    {
      txtGain.Visible = false;

      AddUnitCount--;
      // Only the last running gain animation on any tile calls EndTurn, so the turn waits for all
      // of them.
      if (AddUnitCount == 0)
      {
        GamePage.instance.myHexGame.EndTurn();
      }
    }

    public void setHexColor(CocosSharp.CCColor3B b)
    {
      fill = b;
      Update();
    }

    public void setTextColor(CocosSharp.CCColor3B b)
    {
      // Only the main number is recoloured; the shadow stays black.
      txtNum.Color = b;
    }

    public void setCapital(bool isCapital)
    {
      if (isCapital)
      {
        // The capital frame goes on whichever sprite shows the fill: the inner hexagon when there
        // is a border, the outer one otherwise.
        if (borderThickness != 0)
        {
          littleTile.SpriteFrame = CocosHelper.getFrame("tile_capital");
        }
        else
        {
          bigTile.SpriteFrame = CocosHelper.getFrame("tile_capital");
        }
      }
      else
      {
        if (borderThickness != 0)
        {
          littleTile.SpriteFrame = CocosHelper.getFrame("hexagon");
        }
        else
        {
          bigTile.SpriteFrame = CocosHelper.getFrame("hexagon");
        }
      }
    }

    void Update()
    {
      if (borderThickness != 0)
      {
        bigTile.Color = border;
        littleTile.Color = fill;
        littleTile.Visible = true;
      }
      else
      {
        bigTile.Color = fill;
        littleTile.Visible = false;
      }
    }

    public void MapEditorCapital(TileType special)
    {
      imgSpecial.SpriteFrame = special.img_capital;
      imgSpecial.Visible = true;
    }
  }
}
