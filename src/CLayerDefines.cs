/*
 * Holds the project's layer names and their layer indices for other code to compare against and
 * use in masks. The index fields are filled once, when the class is first touched, by looking up
 * the names above them. A name missing from the project's layer settings gives -1.
 */
using UnityEngine;

public class CLayerDefines
{
	public static readonly string UI_3D = "UI_3D";
	public static readonly string UI_OVER_3D = "UI_OVER_3D";
	public static readonly string Player = "Player";
	public static readonly string fire = "fire";
	public static readonly string spark = "spark";
	public static readonly string wall = "wall";
	public static readonly string enemy_bullet = "bullet";
	public static readonly string obstacle = "obstacle";
	public static readonly string UI = "UI";
	public static readonly string bg = "bg";
	public static readonly string UI_TOP = "UI_TOP";

	/// <summary>
	/// Static initializers run in textual order, so the name strings are already set when these
	/// lookups run.
	/// </summary>
	public static int layer_ui_3d = LayerMask.NameToLayer(UI_3D);
	public static int layer_ui_over_3d = LayerMask.NameToLayer(UI_OVER_3D);
	public static int layer_player = LayerMask.NameToLayer(Player);
	public static int layer_fire = LayerMask.NameToLayer(fire);
	public static int layer_spark = LayerMask.NameToLayer(spark);
	public static int layer_wall = LayerMask.NameToLayer(wall);
	public static int layer_enemy_bullet = LayerMask.NameToLayer(enemy_bullet);
	public static int layer_obstacle = LayerMask.NameToLayer(obstacle);
	public static int layer_UI = LayerMask.NameToLayer(UI);
	public static int layer_bg = LayerMask.NameToLayer(bg);
	public static int layer_ui_top = LayerMask.NameToLayer(UI_TOP);
}
