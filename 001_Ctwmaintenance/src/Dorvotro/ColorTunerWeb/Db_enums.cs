/*
 * Plain enums number their members from 0 in declaration order and suit enum_to_string, which
 * gives null for a number past the last member; [Flags] enums use bit values and suit
 * enum_flags_to_string.
 */
using System;

namespace Dorvotro.ColorTunerWeb
{
    // The numbers that the ColorTunerWeb columns store, as the export names them.

    [Flags]
    public enum Db_workflow_type_options
    {
        k_disabled = 1, k_hidden = 2
    }

    [Flags]
    public enum Db_workflow_node_options
    {
        /// <summary>
        /// enum_flags_to_string on 6 gives "k_start_node,k_end_node"; on 0 it gives an empty
        /// string, and bits with no member, such as 8, are dropped.
        /// </summary>
        k_disabled = 1, k_start_node = 2, k_end_node = 4
    }

    public enum Db_workflow_node_job_plan_condition
    {
        /// <summary>
        /// k_always is 0, k_on_success 1 and k_on_error 2, so reordering members changes what
        /// stored numbers mean.
        /// </summary>
        k_always, k_on_success, k_on_error
    }

    public enum Db_workflow_node_job_version_option
    {
        k_keep, k_new_version
    }

    [Flags]
    public enum Db_workflow_path_options
    {
        k_copy = 1, k_move = 2, k_link = 4
    }

    public enum Db_job_status_operation
    {
        k_set, k_add, k_delete
    }

    [Flags]
    public enum Db_job_status_options
    {
        k_stop_on_error = 1, k_log = 2
    }

    public enum Db_printer_device_kind
    {
        k_unknown, k_printer, k_proofer, k_platesetter
    }

    [Flags]
    public enum Db_printer_capabilities
    {
        k_color = 1, k_duplex = 2, k_spot_colors = 4
    }

    public enum Db_appl_action_type
    {
        k_execute, k_script, k_service
    }

    [Flags]
    public enum Db_appl_options
    {
        k_hidden_window = 1, k_wait_for_exit = 2
    }

    public enum Db_appl_priority
    {
        k_low, k_normal, k_high
    }

    public enum Db_appl_load_balance_type
    {
        k_none, k_round_robin, k_least_busy
    }

    public enum Db_appl_load_limit_option
    {
        k_none, k_per_host, k_total
    }

    public enum Db_appl_param_type
    {
        k_constant, k_file_name, k_job_parameter
    }

    [Flags]
    public enum Db_appl_param_option
    {
        k_quoted = 1, k_optional = 2
    }
}
