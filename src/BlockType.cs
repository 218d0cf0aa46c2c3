/*
 * Data a letter block carries: its enum letter, where A is 1 and Z is 26 so 0 names no letter,
 * plus flags that tell letter blocks from blank cipher blocks.
 */
using UnityEngine;

public class BlockType : MonoBehaviour
{
    public enum BlockLetter
    {
        A = 1, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public bool cipherBlock;
    public bool Letter;
    public BlockLetter blockLetter;
    public int blockNumber;
}
