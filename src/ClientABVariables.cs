// Settings the server sends at login, named as the server names them; the initialisers are the
// defaults.
public class ClientABVariables
{
    public string upsale_msg;
    public string share_game_link = "https://example.com/join";
    public bool share_game_enabled = true;
    public bool fourth_shield_enabled;
    public bool gifting_enabled;
    public bool is_out_of_spins_funnel_enabled;
    public bool auto_spin_enabled = true;
    public int auto_spin_min_island_level = 2;
    public float auto_spin_pre_ignition_time_secs = 0.5f;
    public float auto_spin_ignition_time_secs = 1f;
    public float auto_spin_full_ignition_time_secs = 1.5f;
    public bool auto_spin_show_tutorial_popup = true;
    public bool auto_spin_zero_spin_continue = true;
    public bool fast_spin_enabled = true;
    public int fast_spin_min_spins = 50;
    public float fast_spin_min_spin_time_secs = 0.5f;
}
