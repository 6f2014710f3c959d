/*
 * Sends a generated integration zip to blob storage in a fixed sequence. It checks that files were
 * generated, compresses them, asks the service for an upload slot, uploads the zip to the returned
 * blob, then reports completion. Each step returns early on failure and records it in one
 * GalritecApiResult. Program.LoadId carries the load id from the slot request to the finish call,
 * so the steps must run in this order.
 */
using Galritec.Client.Framework;
using Galritec.Model;
using System;
using System.IO;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;

namespace Galritec.Client.Framework
{
    public class IntegrationFileUploader
    {
        /// <summary>
        /// Result turns false when the upload slot is refused, or when the blob upload or the finish
        /// call fails.
        /// </summary>
        public static GalritecApiResult SendFiles(IntegrationFileGenerator fileGenerator, Byte integrationType, Boolean updateSalePoints = false)
        {
            // Starts as success; only the early returns and the AddError calls below change it.
            var result = new GalritecApiResult() { Result = true, Message = "" };

            if (!fileGenerator.Success)
            {
                result.Result = false;
                result.Message = "Não foi gerado qualquer arquivo para ser enviado";
                return result;
            }
            if (!fileGenerator.CompressAndDeleteJunkFiles())
            {
                result.Result = false;
                result.Message = "Não foi possível gerar o arquivo";
                return result;
            }

            var sendResponse = NotifyStartingUploadFile(integrationType, updateSalePoints);
            // When the slot is refused, the zip stays on disk until a later generator for this
            // type empties the folder.
            if (!sendResponse.Result)
            {
                result.AddError("Falha ao iniciar upload de arquivo: " + sendResponse.Message);
                return result;
            }

            SendFileToBlob(fileGenerator.ZipPath, integrationType, sendResponse.Blob, updateSalePoints, result);

            return result;
        }

        private static void SendFileToBlob(String zipPath, byte type, CloudBlockBlob blockBlob, Boolean updateSalePoints, GalritecApiResult result)
        {
            try
            {
                // FinishUpload runs only after the blob upload returns, and the local zip is
                // deleted only after both return; a failed upload leaves the zip in place. A
                // failure of either goes to the result.
                blockBlob.UploadFromFile(zipPath);

                var finish = Program.ServiceClient.FinishUpload(type, Program.ClientInfo.ClientId, updateSalePoints, Program.LoadId.ToString());
                if (!finish.Result)
                {
                    result.AddError("Falha ao finalizar upload de arquivo: " + finish.Message);
                }

                System.IO.File.Delete(zipPath);
            }
            catch (Exception ex)
            {
                result.AddError("Falha ao enviar arquivo: " + ex.GetCompleteExceptionMessage());
            }
        }

        private static NotifyStartingUploadFileResult NotifyStartingUploadFile(byte type, bool updateSalePoints)
        {
            var result = new NotifyStartingUploadFileResult();

            // A usable response must carry both Account and Uri. If either is empty, the two
            // message fields of the response are joined into the error.
            var integrationStart = Program.ServiceClient.StartUpload(type, updateSalePoints);

            if (integrationStart.Account.IsNullOrEmpty() || integrationStart.Uri.IsNullOrEmpty())
            {
                result.AddError($"{integrationStart.Mensagem} {integrationStart.Message}");
                return result;
            }

            // The blob name is the returned Uri plus the load id padded to nine digits, e.g.
            // CargaId 42 gives uploadfile-000000042.zip. Account goes to the one-string
            // StorageCredentials constructor, which treats it as a shared access signature token.
            var blockBlob = new CloudBlockBlob(new Uri(integrationStart.Uri.ToString() + $"/uploadfile-{integrationStart.CargaId:000000000}.zip"), new StorageCredentials(integrationStart.Account));

            // Stored here so that the FinishUpload call in SendFileToBlob sends the id of this
            // same load.
            Program.LoadId = integrationStart.CargaId;

            result.Blob = blockBlob;

            return result;
        }
    }
}
