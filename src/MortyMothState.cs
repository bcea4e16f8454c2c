/*
 * Declares the four MortyMothState values: Push, Pursue, Meander and Follow.
 */
using UnityEngine;

public enum MortyMothState {Push, Pursue, Meander, Follow};
