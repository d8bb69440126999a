/*
 * Wip and Progress equal Production (1), and Completed equals History (2).
 */
namespace DorraLor.DLKData
{
    public enum JobStatus { Unknown, Production, History, All, Wip = Production, Progress = Production, Completed = History }
}
