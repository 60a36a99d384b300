/*
 * Spawns a plant enemy after a three-second countdown. While it counts, the real model is hidden,
 * the timer and target marker show, and the enemy is paused on layer 10. At the end the RespPlant
 * coroutine plays a spawn effect, moves the object to layer 12, reveals the model, hides the UI
 * and unpauses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarnivorousPlant : BaseEnemy
{
    public Text timerui;
    public Image targetui;
    public GameObject realPlant;

    public GameObject respEffect;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        realPlant.SetActive(false);
        timerui.gameObject.SetActive(true);
        targetui.gameObject.SetActive(true);
        timerui.text = "3";
        // A paused enemy is not attacked by DragonController's click handling. A click on it
        // becomes a walk order instead.
        isPaused = true;
        gameObject.layer = 10;
        StartCoroutine(RespPlant());
    }

    public IEnumerator RespPlant()
    {
        // Each one-second wait comes before the next digit, so the text reads 3, 2, 1 over three
        // seconds before the plant appears.
        yield return new WaitForSeconds(1);
        timerui.text = "2";
        yield return new WaitForSeconds(1);
        timerui.text = "1";
        yield return new WaitForSeconds(1);
        Instantiate(respEffect, gameObject.transform.position, Quaternion.identity);
        gameObject.layer = 12;
        realPlant.SetActive(true);
        timerui.gameObject.SetActive(false);
        targetui.gameObject.SetActive(false);
        isPaused = false;
    }
    // Update is called once per frame

    public override void Update()
    {
        base.Update();
    }
}
