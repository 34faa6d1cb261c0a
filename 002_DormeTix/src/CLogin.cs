/*
 * Plain data holder with four public string fields, each null until assigned.
 */
namespace DormeTix
{
  public class CLogin
  {
    public string User;
    public string Group;
    public string ConString;
    public string Server;
  }
}
