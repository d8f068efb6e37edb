/*
 * On touching a Ball-tagged collider, stops movement and timing, updates the high score, reports
 * success and plays a sound.
 */
using UnityEngine;

public class Game_Maze_Cube : MonoBehaviour
{
    public Game_Maze _Game_Maze;

    public AudioSource _aud;
    public bool _bIsMove = true;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball")
        {
            _bIsMove = false;
            _Game_Maze.Change_HighScore();
            _Game_Maze.Success();
            _aud.Play();
        }
    }
}
