/*
 * Converts an array of user launch data to and from a compact binary form. A leading Int32 record
 * count comes first. Each record holds the Id, Name and Email strings, the avatar's byte length
 * and its bytes, the onboarding flag, and the what's-new version.
 */
using System.IO;

namespace Obtevia
{
    public class UserLaunchDataViewArray
    {
        public UserLaunchDataView[] UserViews { get; set; }

        public byte[] SerializeBinary()
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write(UserViews.Length);
                foreach (var userView in UserViews)
                {
                    writer.Write(userView.Id);
                    writer.Write(userView.Name);
                    writer.Write(userView.Email);
                    // Write(byte[]) writes no length of its own, so this prefix tells the reader
                    // how many raw bytes to take. A null Avatar throws here, and so do null
                    // strings above.
                    writer.Write(userView.Avatar.Length);
                    writer.Write(userView.Avatar);
                    writer.Write(userView.ShowOnboardingData);
                    writer.Write(userView.WhatsNewMessageVersion);
                }

                return ms.ToArray();
            }
        }

        public static UserLaunchDataViewArray DeserializeBinary(Stream stream)
        {
            // Disposing the reader also closes the stream passed in.
            using (BinaryReader reader = new BinaryReader(stream))
            {
                int count = reader.ReadInt32();
                UserLaunchDataView[] userViews = new UserLaunchDataView[count];
                for (int i = 0; i < count; i++)
                {
                    string id = reader.ReadString();
                    string name = reader.ReadString();
                    string email = reader.ReadString();
                    int avatarLength = reader.ReadInt32();
                    // ReadBytes returns fewer bytes instead of throwing if the stream ends early.
                    byte[] avatar = reader.ReadBytes(avatarLength);
                    bool showOnboardingData = reader.ReadBoolean();
                    // Every read must match the write order in SerializeBinary field by field, or
                    // all later records shift.
                    int whatsNewMessageVersion = reader.ReadInt32();
                    var userView = new UserLaunchDataView()
                    {
                        Id = id,
                        Name = name,
                        Email = email,
                        Avatar = avatar,
                        ShowOnboardingData = showOnboardingData,
                        WhatsNewMessageVersion = whatsNewMessageVersion
                    };

                    userViews[i] = userView;
                }

                return new UserLaunchDataViewArray() { UserViews = userViews };
            }
        }
    }
}
