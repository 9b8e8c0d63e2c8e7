// Stand-in for the central server: the QuaberelAgentUpload.asmx SOAP service. SecurityMethod
// accepts the AuthHeaderCS login, HttpUploadFile stores the received file under <data>/uploads.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace QuaberelServerStub
{
    public class UploadService : SoapService
    {
        private readonly string uploadsDir;

        public UploadService(ServerState state, string uploadsDir) : base(state)
        {
            this.uploadsDir = uploadsDir;
            Directory.CreateDirectory(uploadsDir);
        }

        public override XElement Call(string operation, XElement call, XElement header)
        {
            // Mono writes the header's members in another namespace and order: read them by name.
            XElement auth = header?.Elements().FirstOrDefault(e => e.Name.LocalName == "AuthHeaderCS");
            bool logged = Text(auth, "Username") != string.Empty && Text(auth, "Password") != string.Empty;
            switch (operation)
            {
                case "SecurityMethod":
                    return Response(operation, logged, logged ? "Authenticated" : "Authentication refused");
                case "HttpUploadFile":
                    {
                        if (!logged)
                            return Response(operation, false, "Authentication refused");
                        byte[] content = Convert.FromBase64String(Text(call, "P_bFileStream"));
                        string name = Path.GetFileName(Text(call, "P_sFileName").Replace('\\', '/'));
                        if (name == string.Empty || content.Length.ToString() != Text(call, "P_iSentLength"))
                            return Response(operation, false, "File refused");
                        File.WriteAllBytes(Path.Combine(uploadsDir, name), content);
                        ServerState.Child(state.Root, "Uploads").Add(new XElement("Upload",
                            new XAttribute("FileName", name), new XAttribute("Length", content.Length),
                            new XAttribute("ReceivedOn", DateTime.Now.ToString("s"))));
                        return Response(operation, true, "File received");
                    }
                default:
                    throw new NotSupportedException("Operation " + operation + " is not answered by the server stand-in");
            }
        }

        private static XElement Response(string operation, bool status, string message)
        {
            return Wrap(operation, new XElement(StubServer.Tns + (operation + "Result"),
                new XElement(StubServer.Tns + "UploadStatus", status ? "true" : "false"),
                new XElement(StubServer.Tns + "UploadMessage", message)));
        }
    }
}
