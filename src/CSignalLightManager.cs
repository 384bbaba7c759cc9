/*
 * Drives a car's two side lamps, found by name among its children. turn_on blinks the lamp on the
 * side of the lane change, turn_on_brake_light lights both in the brake colour, and turn_off stops
 * blinking and hides both. Each lamp is looked up on first use and cached, and colour is set as a
 * tint on the lamp renderer's material.
 */
using UnityEngine;
using System.Collections;

public class CSignalLightManager : MonoBehaviour
{
    private GameObject signal_left;
    private GameObject signal_right;

    private static string HEXCOLOR_BRAKE_LIGHT = "54000080";
    private static string HEXCOLOR_SIGNAL_LIGHT = "54520080";

    void Awake()
    {

    }

    private GameObject get_left()
    {
        // The lookup repeats on each call while the lamp is missing, so a car without it just
        // yields null.
        if( signal_left == null )
        {
            signal_left = CGameUtility.find_about_all_children( this.gameObject, "ef_ram_left" );
        }
        return signal_left;
    }

    private GameObject get_right()
    {
        if (signal_right == null)
        {
            signal_right = CGameUtility.find_about_all_children(this.gameObject, "ef_ram_right");
        }
        return signal_right;
    }

    public void turn_on( int current_line, int next_line )
    {
        // Stops any running blink first, so only one lamp blinks at a time.
        this.StopAllCoroutines();
        this.StartCoroutine( routine_turnon_signal_light( current_line, next_line ));
    }

    public void turn_off()
    {
        this.StopAllCoroutines();

        if ( get_left() != null )
        {
            get_left().SetActive(false);
        }

        if ( get_right() != null )
        {
            get_right().SetActive(false);
        }
    }

    /// <summary>
    /// Requires a Renderer somewhere under obj, which may be hidden. Reading .material gives this
    /// renderer its own material instance, so other cars keep their colour.
    /// </summary>
    private void change_color( GameObject obj, string hex )
    {
        Material mat = obj.GetComponentInChildren<Renderer>(true).material;
        Color color = CGameUtility.hexToColor(hex);
        mat.SetColor( "_TintColor", color );
    }

    public void turn_on_brake_light()
    {
        if ( get_left() != null )
        {
            get_left().SetActive(true);
            change_color( get_left(), HEXCOLOR_BRAKE_LIGHT );
        }

        if ( get_right() != null )
        {
            get_right().SetActive(true);
            change_color( get_right(), HEXCOLOR_BRAKE_LIGHT );
        }
    }

    private IEnumerator routine_turnon_signal_light( int current_line, int next_line )
    {
        GameObject signal = null;
        // A higher target lane picks the right lamp, for example 1 to 2; a lower or equal one
        // picks the left.
        if ( current_line < next_line )
        {
            signal = get_right();
        }
        else
        {
            signal = get_left();
        }

        // change color
        if (signal != null)
        {
            change_color( signal, HEXCOLOR_SIGNAL_LIGHT );

            // Blinks without end on a 0.6 second cycle, 0.3 on and 0.3 off, until
            // StopAllCoroutines in turn_on or turn_off ends it.
            while( true )
            {
                signal.SetActive(true);
                yield return new WaitForSeconds(0.3f);

                signal.SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
