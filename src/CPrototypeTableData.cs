/*
 * Holds per-level tuning from serialized fields and derives spawning choices from it. The level
 * data classes hold weighted probability arrays for enemy lanes, enemy types and gaps, plus
 * speeds, score thresholds, goal distance and fuel time. The singleton component replaces
 * non-positive thresholds at Start and maps a score to a level index. It also draws weighted
 * random lanes and enemy types, and computes spawn delays from two objects' lengths and speeds
 * over the shared total moving distance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[System.Serializable]
public class line_determine {
    [SerializeField]
    public int[] probability;
}

[System.Serializable]
public class enemy_type_prob {
    [SerializeField]
    public int[] probability;
}

[System.Serializable]
public class enemy_gap_distance {
    [SerializeField]
    public float begin_distance;

    [SerializeField]
    public int[] probability;
}

[System.Serializable]
public class level_data {
    [SerializeField]
    public line_determine enemy_lines;

    [SerializeField]
    public enemy_type_prob enemy_types;

    [SerializeField]
    public enemy_gap_distance enemy_gap;

    [SerializeField]
    public float speed_ratio;

    [SerializeField]
    public float level_speed;
    
    // 레벨로 넘어가는 점수
    [SerializeField]
    public int level_score;

    [SerializeField]
    public float goal_distance;             // 레이스에서 목표 거리

    [SerializeField]
    public float fuel_time;                 // 기름 주입 시간
}

[System.Serializable]
public class animation_data {
    [SerializeField]
    public string object_name;

    [SerializeField]
    public string animaion_name;
}

public class CPrototypeTableData : CSingletonMonobehaviour<CPrototypeTableData> {
  
    [SerializeField]
    float total_moving_distance;
    public float TotalMovingDistance { get { return total_moving_distance; } }

    [SerializeField]
    level_data[] levels;
    public level_data[] Levels { get { return levels; } }

    /// <summary>
    /// int.MaxValue, so a level with this threshold is not passed by any lower score.
    /// </summary>
    int max_score = 2147483647;

    /// <summary>
    /// Without this step, a threshold of 0 would be met by every score and that level would be
    /// skipped at once.
    /// </summary>
    new void Start()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].level_score <= 0)
            {
                levels[i].level_score = max_score;
            }
        }
    }

    public int get_level_index(int current_score)
    {
        // Counts the leading levels whose threshold the score meets and stops at the first unmet
        // one. With thresholds {100, 300, max}, a score of 250 gives 1 and a score of 300 gives 2.
        // If every threshold is met, the index equals levels.Length.
        int index = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            if (current_score >= levels[i].level_score)
            {
                index = i + 1;
            }
            else
            {
                break;
            }
        }

        return index;
    }

    public float get_speed_ratio(int current_level)
    {
        return levels[current_level].speed_ratio;
    }

    public float get_speed(int current_level)
    {
        return levels[current_level].level_speed;
    }

    public int get_spawn_line(int current_level, int player_line)
    {
        // prob holds running totals of the weights, so {2,1,3} becomes {2,3,6}.
        List<int> prob = new List<int>();
        int sum = 0;
        for (int i = 0; i < levels[current_level].enemy_lines.probability.Length; i++)
        {
            sum += levels[current_level].enemy_lines.probability[i];
            prob.Add(sum);
        }

        // The upper bound is exclusive, so r runs from 1 to sum. With weights {1,1}, sums are
        // {1,2}: r=1 picks 0 and r=2 picks 1, so each slot gets its weight's share.
        int r = UnityEngine.Random.Range(1, sum + 1);
        for (short i = 0; i < prob.Count; i++)
        {
            if (r <= prob[i])
                return i;
        }

        // If the weights sum to zero, Range(1, 1) returns 1, no slot matches and lane 0 is
        // returned.
        return 0;
    }

    public short get_enemy_type_index(int current_level)
    {
        List<int> prob = new List<int>();
        int sum = 0;
        for (int i = 0; i < levels[current_level].enemy_types.probability.Length; i++)
        {
            sum += levels[current_level].enemy_types.probability[i];
            prob.Add(sum);
        }

        int r = UnityEngine.Random.Range(1, sum + 1);
        for (short i = 0; i < prob.Count; i++)
        {
            if (r <= prob[i])
                return i;
        }

        // Reached only when no slot matches, for example when every weight is zero.
        UnityEngine.Debug.LogError(string.Format("Cannot find probability.  level {0},  random prob {1}", current_level, r));
        return 0;
    }

    public float get_spawn_delay(
        int current_level,
        float front_object_length,
        float behind_object_lengh,
        float front_real_speed,
        float behind_real_speed,
        int front_object_line,
        int behind_object_line)
    {
        List<int> prob = new List<int>();
        int sum = 0;
        for (int i = 0; i < levels[current_level].enemy_gap.probability.Length; i++)
        {
            sum += levels[current_level].enemy_gap.probability[i];
            prob.Add(sum);
        }

        int r = UnityEngine.Random.Range(0, sum + 1);
        int index = 0;
        for (int i = 0; i < prob.Count; i++)
        {
            if (r <= prob[i])
            {
                index = i;
                break;
            }
        }
        index = 0;

        float gap = levels[current_level].enemy_gap.begin_distance + index;

        // Example: total 100, gap 10, front length 3, behind length 4 gives |6 − 4| = 2, so 100 −
        // 12 = 88.
        float front_move_distance = total_moving_distance - (gap + UnityEngine.Mathf.Abs(front_object_length * 2.0f - behind_object_lengh));
        // Time the behind object needs to cross the whole distance; at speed 20 that is 5 seconds.
        float behind_dead_time = total_moving_distance / behind_real_speed;
        // Continuing the example with a front speed of 10: 88 / 10 − 5 = 3.8.
        float front_delay_time_min = (front_move_distance / front_real_speed) - behind_dead_time;
        if (front_delay_time_min < 0.0f)
            front_delay_time_min = 0.0f;

        // On the same lane the front window is closed, so only the behind window below is used.
        if (front_object_line == behind_object_line)
            front_delay_time_min = 0.0f;

        float front_dead_time = total_moving_distance / front_real_speed;
        // Continuing the example: 100 / 10 − 88 / 20 = 10 − 4.4 = 5.6.
        float behind_delay_time_min = front_dead_time - (front_move_distance / behind_real_speed);
        if (behind_delay_time_min < 0.0f)
            behind_delay_time_min = 0.0f;

        float delay = 0.0f;

        // Float Range includes both ends. In the example, a coin flip picks between a delay in 0
        // to 3.8 and one in 5.6 to 5.7.
        if (front_delay_time_min <= 0.0f)
            delay = UnityEngine.Random.Range(behind_delay_time_min, behind_delay_time_min + 0.1f);
        else
        {
            int t = UnityEngine.Random.Range(0, 2);
            if (t == 0)
                delay = UnityEngine.Random.Range(0.0f, front_delay_time_min);
            else
                delay = UnityEngine.Random.Range(behind_delay_time_min, behind_delay_time_min + 0.1f);
        }

        return delay;
    }

    public int get_line_count()
    {
        // The lane count is fixed at 3.
        return 3;
    }

    public int get_random_side_line(int current_level, int myline)
    {
        int line_count = get_line_count();

        List<int> lines = new List<int>();
        for (int i = 0; i < line_count; i++)
        {
            if (i == myline)
                continue;

            // Only lanes next to myline are kept: 1 gives {0, 2} and 0 gives {1}. If myline is
            // more than one lane outside 0–2, the list is empty and indexing it throws.
            if (UnityEngine.Mathf.Abs(myline - i) != 1)
                continue;

            lines.Add(i);
        }

        int random_index = UnityEngine.Random.Range(0, lines.Count);

        return lines[random_index];
    }
}
