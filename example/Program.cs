// The host's part of the start: the engine loads the first scene (the bootstrapper's root), lets
// the frames run, loads the game scene when it is asked for, and runs a second of frames.
using System;
using GameServerStandIn;
using UnityEngine.SceneManagement;

GameScene.Reset();
GameScene.Boot();
Console.WriteLine("Scene requested: " + string.Join(", ", SceneManager.RequestedBuildIndices));

GameScene.Load();
GameScene.Step(1f);
Console.WriteLine("Login answered: " + LoginResponseContainer.LoginResponse.PlayerMetaData.Name
    + ", spins " + JellyServiceLocator.CkmClient.LatestPlayerImage.Spins
    + ", server requests: " + string.Join(", ", GameServer.Current.Requests.ConvertAll(request => request.Name)));
Console.WriteLine("Log:");
GameScene.Log.ForEach(line => Console.WriteLine("  " + line));
