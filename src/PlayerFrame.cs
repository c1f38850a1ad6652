/*
 * Drives the player's HUD frame: level number, XP fill, and warning animations for low health and
 * food. xp_to_lvl holds, for each level, the XP needed to finish it. AddXP fills toward that
 * threshold, raises OnLevelUp and carries the surplus on. It stops once the level passes the end
 * of the table. One of the Init overloads must run before AddXP. The HpIsLow and FoodIsLow flags
 * make Update pulse the matching icon and tint its bar toward red.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerFrame : MonoBehaviour
{
    public event Action<int> OnLevelUp;

    public Text level_label;
    public Image xp_slider;

    public NiceFillBar hp_slider;
    public NiceFillBar food_slider;

    public Transform add_hp;
    public Transform add_food;

    private int[] xp_to_lvl;

    [SerializeField]
    private int lvl = 1;

    [SerializeField]
    private int xp;

    private bool maxed = false;
    private bool hp_is_low = false;
    private bool food_is_low = false;

    public void Init(int[] xp_to_lvl, int lvl, int xp)
    {
        this.xp_to_lvl = xp_to_lvl;
        this.lvl = lvl;
        this.xp = xp;

        // A level above the table length means top level; e.g. a 3-entry table with lvl 4 shows
        // full XP and ignores later AddXP calls.
        if (xp_to_lvl.Length < lvl)
        {
            MaxLevel();
            return;
        }
        level_label.text = lvl.ToString();
        SetXP(xp);
    }

    public void Init(int[] xp_to_lvl,int summary_xp)
    {
        // Rebuilds the level from a total by replaying it from level 1, so OnLevelUp fires once
        // for each level passed.
        SetLvl(1);
        this.xp_to_lvl = xp_to_lvl;
        AddXP(summary_xp);
    }

    public void AddXP(int add_xp)
    {
        if (maxed)
            return;

        // Clamped to the current threshold, e.g. from 0 with threshold 100, adding 150 gives xp
        // 100 and next_xp 50; what passes the threshold carries over to the next level.
        int next_xp = xp + add_xp - CurrentLvlXPTrashold;
        xp = Mathf.Clamp(xp + add_xp, 0, CurrentLvlXPTrashold);


        // The clamp caps xp at the threshold, so only reaching it levels up; a negative add_xp
        // clamps to 0 and just redraws the bar.
        if (xp < CurrentLvlXPTrashold)
        {
            SetXP(xp);
            return;
        }
        else
        {
            // Raised with the new level before lvl changes, including for the step that reaches
            // max level.
            if (OnLevelUp != null)
                OnLevelUp(lvl + 1);

            SetLvl(lvl + 1);
            // The level past the table's end is the top level, as in Init.
            if (xp_to_lvl.Length < lvl)
            {
                MaxLevel();
                return;
            }
            xp = 0;
            // The recursion carries the surplus across as many levels as it covers. With table
            // [100, 200] at level 1, xp 0, adding 350 gives next_xp 250 and OnLevelUp(2). The
            // inner call leaves 50 over 200 and fires OnLevelUp(3), and level 3 is past the table,
            // so MaxLevel ends it.
            AddXP(next_xp);
        }
    }

    private void MaxLevel()
    {
        xp_slider.fillAmount = 1;
        level_label.text = lvl.ToString();

        maxed = true;
    }

    private void SetXP(int set_xp)
    {
        xp = set_xp;
        // Fill fraction of the current threshold; e.g. 50 of 200 gives 0.25.
        xp_slider.fillAmount = (float)xp / CurrentLvlXPTrashold;
    }

    private void SetLvl(int set_lvl)
    {
        lvl = set_lvl;
        level_label.text = lvl.ToString();
    }

    public int CurrentLvlXPTrashold
    {
        get
        {
            // Entry lvl-1 is the goal for level lvl, so this is valid only while lvl is from 1 to
            // the table length.
            return xp_to_lvl[lvl - 1];
        }
    }

    public bool HpIsLow
    {
        get
        {
            return hp_is_low;
        }
        set
        {
            hp_is_low = value;
            // Clearing resets the icon scale and bar colour; setting true leaves the pulsing to
            // Update.
            if (!value)
            {
                add_hp.localScale = Vector3.one;
                hp_slider.main_fill.color = Color.white;
                return;
            }
        }
    }

    public bool FoodIsLow
    {
        get
        {
            return food_is_low;
        }
        set
        {
            if (value)
            {
                // The hunger message is queued only on a change to true; repeated true sets return
                // early.
                if (food_is_low)
                    return;

                MessageQueue.Add(new Message("I'm so hungry!"));
            }
            else
            {
                add_food.localScale = Vector3.one;
                food_slider.main_fill.color = Color.white;
            }
            food_is_low = value;
        }
    }

    void Update()
    {
        // f1 swings between 1 and 1.25 for the icon scale, and f2 between 0 and 1 for the
        // white-to-red tint.
        float f1 = Mathf.PingPong(Time.time, 0.25f) + 1;
        float f2 = Mathf.PingPong(Time.time, 1);
        if (hp_is_low)
        {
            add_hp.localScale = Vector3.one * f1;
            hp_slider.main_fill.color = Color.Lerp(Color.white, Color.red, f2);
        }

        if (food_is_low)
        {
            add_food.localScale = Vector3.one * f1;
            food_slider.main_fill.color = Color.Lerp(Color.white, Color.red, f2);
        }
    }
}
