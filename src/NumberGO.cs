/*
 * Renders a non-negative integer as a row of digit objects under one child transform, each taken
 * from the store's numbers prefab and given the matching digit material. Init must run first,
 * because it creates that child and resets the scale that later digits use. NewNumber builds
 * digits, and ChgNumber reuses them by their bit-index names and hides leftovers. Both realign
 * through ResetPos using maxBit. ChgAlpha recolours digits and marks, and GC destroys their
 * materials and the child.
 */
using System;
using UnityEngine;

public class NumberGO : ItemBase
{
    public const int ALIGN_LEFT = 1;
    public const int ALIGN_RIGHT = 2;
    public const int ALIGN_CENTER = 3;

    private const int NUMBER_WIDTH = 5;

    /// <summary>
    /// Largest digit count shown so far; it only grows, so alignment and the hide, alpha and GC
    /// loops cover every digit child created.
    /// </summary>
    private int maxBit;
    private int align;
    private Transform numberTf;

    public void Init(int align)
    {
        numberTf = new GameObject("number").transform;
        numberTf.parent = transform;
        numberTf.localPosition = Vector3.zero;
        this.align = align;

        // Overwrites any earlier SetSize, so call SetSize after Init.
        scale = Vector3.one;
    }

    /// <summary>
    /// With maxBit 3, left alignment puts the row at x -15, centre at -15/2 = -7 by integer
    /// division, and right at 0. Any other align value leaves the position unchanged.
    /// </summary>
    private void ResetPos()
    {
        transform.localRotation = Quaternion.identity;
        Vector3 pos = numberTf.localPosition;
        switch (align)
        {
            case ALIGN_LEFT:
                pos.x = -NUMBER_WIDTH * maxBit;
                numberTf.localPosition = pos;
                break;
            case ALIGN_CENTER:
                pos.x = -NUMBER_WIDTH * maxBit / 2;
                numberTf.localPosition = pos;
                break;
            case ALIGN_RIGHT:
                pos.x = 0;
                numberTf.localPosition = pos;
                break;
        }
    }

    Vector3 scale;
    public void SetSize(float size)
    {
        scale = Vector3.one * size;
    }

    String markName;
    /** 添加标志 **/
    public void SetMark(string markName)
    {
        this.markName = markName;
        // Mark children are named by their text, so a repeat call with the same name reuses the
        // child instead of creating another.
        Transform markTf = numberTf.Find(markName);
        if (markTf == null)
        {
            markTf = Store.i.GetGo("other/fbx/numbers", numberTf).transform;
            if (markName == "-")
            {
                markTf.localPosition = new Vector3(NUMBER_WIDTH - 2, 0, 0);
            }
            else
            {
                markTf.localPosition = Vector3.zero;
            }
            markTf.name = markName;
            markTf.renderer.material = Store.i.GetRes<Material>("other/fbx/Materials/" + markName);
            markTf.renderer.enabled = true;
            markTf.localScale = scale;
            markTf.renderer.material.color = new Color(1, 1, 1, alpha);
        }
        else
        {
            markTf.renderer.enabled = true;
            if (markName == "-")
            {
                markTf.localPosition = new Vector3(NUMBER_WIDTH - 2, 0, 0);
            }
        }
        // When a units-digit child exists, it is hidden and the mark moves into its slot at x 5.
        Transform zero = numberTf.Find("0");
        if (zero)
        {
            zero.renderer.enabled = false;
            markTf.localPosition = new Vector3(NUMBER_WIDTH, 0, 0);
        }
    }

    /** 重新构建一个数值 **/
    public void NewNumber(int num)
    {
        // Digits go least significant first; digit bit sits at x = 5 × (bit + 1) and is named by
        // bit. For 42, bit 0 gets 2 at x 5, bit 1 gets 4 at x 10, and the loop stops when bit
        // reaches len 2.
        int bit = 0;
        int len = num.ToString().Length;
        while (num >= 0)
        {
            int n = num % 10;
            Transform childTf = Store.i.GetGo("other/fbx/numbers", numberTf).transform;
            childTf.renderer.material = Store.i.GetRes<Material>("other/fbx/Materials/" + n);
            childTf.localScale = scale;
            childTf.renderer.material.color = new Color(1, 1, 1, alpha);
            childTf.localPosition = new Vector3(NUMBER_WIDTH, 0, 0) * (bit + 1);
            childTf.localRotation = Quaternion.identity;
            childTf.name = bit.ToString();
            num = num / 10;
            bit++;
            // This check ends the loop, since num eventually stays 0 and num >= 0 stays true. A
            // negative num skips the loop and creates no digits.
            if (bit >= len)
            {
                break;
            }
        }
        maxBit = maxBit < bit ? bit : maxBit;
        ResetPos();
    }

    /** 改变数值 **/
    public void ChgNumber(int num)
    {
        int bit = 0;
        int len = num.ToString().Length;
        while (num >= 0)
        {
            int n = num % 10;
            // A child is created only when the new number has more digits than any shown before.
            Transform childTf = numberTf.Find(bit.ToString());
            if (childTf == null)
            {
                childTf = Store.i.GetGo("other/fbx/numbers", numberTf).transform;
                childTf.localPosition = Vector3.zero + new Vector3(NUMBER_WIDTH, 0, 0) * (bit + 1);
                childTf.name = bit.ToString();
            }
            childTf.renderer.material = Store.i.GetRes<Material>("other/fbx/Materials/" + n);
            childTf.renderer.enabled = true;
            childTf.localRotation = Quaternion.identity;
            childTf.localScale = scale;
            childTf.renderer.material.color = new Color(1, 1, 1, alpha);
            bit++;
            num = num / 10;
            if (bit >= len)
            {
                break;
            }
        }

        // Any '-' mark is hidden on each change; other marks stay as they are.
        Transform markTf = numberTf.Find("-");
        if (markTf)
        {
            markTf.renderer.enabled = false;
        }
        // Hides children left from a longer number: after 123 then 7, children 1 and 2 are hidden
        // while maxBit stays 3.
        for (; bit < maxBit; bit++)
        {
            numberTf.Find(bit + string.Empty).renderer.enabled = false;
        }
        maxBit = maxBit < bit ? bit : maxBit;
        ResetPos();
    }

    float alpha;
    /** 改变透明度 **/
    public void ChgAlpha(float alpha)
    {
        this.alpha = alpha;
        // Hidden digits are recoloured too; the stored alpha also applies to later digits and
        // marks.
        for (int bit = 0; bit < maxBit; bit++)
        {
            numberTf.Find(bit + string.Empty).renderer.material.color = new Color(1, 1, 1, alpha);
        }
        if (CommonUtils.IsEmpty(markName) == false)
        {
            numberTf.Find(markName).renderer.material.color = new Color(1, 1, 1, alpha);
        }
        Transform markTf = numberTf.Find("-");
        if (markTf && markTf.renderer.enabled)
        {
            markTf.renderer.material.color = new Color(1, 1, 1, alpha);
        }
    }

    public override void GC()
    {
        base.GC();
        // Each renderer.material access gives that renderer its own material instance, so these
        // are destroyed before the child. numberTf is null afterwards.
        for (int bit = maxBit - 1; bit >= 0; bit--)
        {
            Tool.Destroy(numberTf.Find(bit + string.Empty).renderer.material);
        }
        Transform markTf = numberTf.Find("-");
        if (markTf)
        {
            Tool.Destroy(markTf.renderer.material);
        }
        Tool.Destroy(numberTf.gameObject);
        numberTf = null;
    }

}
