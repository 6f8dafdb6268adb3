/*
 * A custom prompt that also shows three item sprites, named by UIPageData_CustomThreeItems, before
 * the base prompt fills in its texts and buttons.
 */
using UnityEngine;

public class UIPage_CustomThreeItems : UIPage_CustomPrompt 
{
    public UISprite item_sprite1;
    public UISprite item_sprite2;
    public UISprite item_sprite3;

    public override void Initialize()
    {
        var typed_data = ((UIPageData_CustomThreeItems)uiPageData);

        item_sprite1.spriteName = typed_data.item_sprite1;
        item_sprite2.spriteName = typed_data.item_sprite2;
        item_sprite3.spriteName = typed_data.item_sprite3;

        base.Initialize();
    }
}
