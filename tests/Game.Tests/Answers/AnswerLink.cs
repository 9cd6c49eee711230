using System.Reflection;
using Xunit;

namespace Game.Tests.Answers
{
    /// <summary>
    /// A server answer fed through the game's link: the fields pushed with TPacket.Push* go out of
    /// the local server as one packet, GSocket reads it, and TPacket.Handle_Commands hands it to
    /// the handler NetMsgTable registered, as Main does each frame.
    /// </summary>
    [Collection("GSocket")]
    public abstract class AnswerLink : LocalServer
    {
        protected AnswerLink()
        {
            foreach (string table in new[] { "mActDataAy", "mActPrizeAy", "mStoreAy", "mPrestigeExpTypeAy", "mDungeonAy", "mSceneTypeAy", "mSceneLimitAy", "mWarriorTypeAy" })
            {
                EmptyTable(table);
            }
        }

        protected void Answer(int main, int sub)
        {
            mServer.Send(TPacket.MakePacket((byte)main, (byte)sub));
            Pump(() => GSocket.Cmds.CmdHead != GSocket.Cmds.CmdTail);
            TPacket.Handle_Commands(ref GSocket.Cmds);
        }

        /// <summary>
        /// No design tables are shipped to the tests: the tables the receivers look in start empty.
        /// </summary>
        private static void EmptyTable(string name)
        {
            FieldInfo field = typeof(GData).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (field.GetValue(Singleton<GData>.Inst) == null)
            {
                field.SetValue(Singleton<GData>.Inst, System.Activator.CreateInstance(field.FieldType));
            }
        }

        /// <summary>A private field of a system, to see what a receiver kept.</summary>
        protected static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
