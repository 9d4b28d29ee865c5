/*
 * The folder that holds the player's saves (config, career, local map scores), created if missing.
 */
using System.IO;
using UnityEngine;

namespace CareerProgress
{
    public static class SaveDirectoryHandler
    {
        public static string GetGameDataRoot()
        {
            string root = Application.persistentDataPath;
            Directory.CreateDirectory(root);
            return root;
        }
    }
}
