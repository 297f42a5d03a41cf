// Starts the game as Unity's player would: load scene Main, then hand the text console to the user.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

Console.OutputEncoding = Encoding.UTF8;
SceneManager.LoadScene("Main");
new TextConsole().Run(Console.In, Console.Out);
