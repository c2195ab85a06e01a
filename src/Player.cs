/*
 * Plain data holder for quality, damage and hp integers.
 */
using UnityEngine;

public class Player
{
    public int quality;
    public int damage;
    public int hp;
}
