/*
 * Screen edge for an IronSource banner, numbered from 1: top or bottom.
 */
using UnityEngine;

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
