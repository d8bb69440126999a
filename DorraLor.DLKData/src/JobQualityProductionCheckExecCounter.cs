/*
 * Carries three counts of checks (executed, verified and compliant), readable anywhere but
 * settable only within this assembly. The constructor stores them as given with no range checks,
 * and the parameterless form starts all three at zero.
 */
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionCheckExecCounter
  {
    private int _executed;
    private int _verified;
    private int _compliant;

    public int Executed
    {
      get { return _executed; }
      internal set { _executed = value; }
    }

    public int Verified
    {
      get { return _verified; }
      internal set { _verified = value; }
    }

    public int Compliant
    {
      get { return _compliant; }
      internal set { _compliant = value; }
    }

    public JobQualityProductionCheckExecCounter()
      : this(0, 0, 0)
    {
    }

    public JobQualityProductionCheckExecCounter(int executed, int verified, int compliant)
    {
      _executed = executed;
      _verified = verified;
      _compliant = compliant;
    }
  }
}
