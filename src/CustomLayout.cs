/*
 * Stacks components top-down under a content transform. Each item is reparented without keeping
 * its world position and placed at y = -itemSize/2 - i*(itemSize+spacing). With size 100 and
 * spacing 10, the centres land at -50, -160 and -270.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Custom
{
    public static class CustomLayout
    {
        public static void CreateVerticalLayout<T>(RectTransform content, List<T> itemList, float itemSize, float spacing) where T : Component
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].transform.SetParent(content, false);
                itemList[i].transform.localPosition = new Vector3(0f, -itemSize * 0.5f - i * (itemSize + spacing), 0f);
            }
        }
    }
}
