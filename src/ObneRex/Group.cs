/*
 * Serializable named list of Shape entries, with hide and preview flags that both start false.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ObneRex
{
    [Serializable]
    public class Group
    {
        public string name = "";
        public List<Shape> shapes = new List<Shape>();
        public bool hide = false;
        public bool preview = false;

        public Group() {
        }
    }
}
