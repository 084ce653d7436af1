/*
 * Orders compose-target list items by descending id, putting null before any non-null item; the
 * equipment compose screen installs it on its target container.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComposeTargetItemComparer : IComparer<ASUIItemBase> {
    public int Compare(ASUIItemBase x, ASUIItemBase y) {
        if (x == null) {
            if (y == null) {
                return 0;
            } else {
                return -1;
            }
        }
        if (y == null) {
            return 1;
        }
        // order item from biggger id to small id.
        return y.id.CompareTo(x.id);
    }
}
