/*
 * Three states for an opening part: on, off, or without a host.
 */
namespace TaldaTix.Tools.RebarCanvas;

public enum OpeningPartState { On, Off, NoHost }
