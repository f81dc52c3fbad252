using System;

//where the game goes on: the scene and the name of its save point or entry
[Serializable]
public class check_point_data
{
    public string scene_name;
    public string check_point_name;
}
