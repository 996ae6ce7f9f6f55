/*
 * Validates trackback deletion and incoming trackback saves. Delete goes through checkPower,
 * checkEntity and checkPowerAgain and reports the first exception through the error callback.
 * ValidateSave instead answers the sender directly with an XML error response that ends the
 * request. The constructor fixes the action and key ID, which the power checks read.
 */
using System;
using System.Web;
using WELLEVAN.Entity;
using WELLEVAN.Views;
using WELLEVAN.Data.Business;
using WELLEVAN.Text;

namespace WELLEVAN.Validate
{
    public class TrackBackValidate : ValidateTemplete<TrackBack>
    {
        /// <summary>
        /// TrackBack错误信息
        /// </summary>
        /// <param name="errorNum">
        /// number (1) - TrackBack error
        /// 0 - no error
        /// </param>
        /// <param name="error">
        /// message - error explanation (optional element)
        /// </param>
        public void trackbackResponse(int errorNum, string error)
        {
            // 应答写完即结束请求,引用不再保存
            HttpResponse response = HttpContext.Current.Response;
            // Clearing first drops any buffered output, so the body is just the XML below. For
            // example, errorNum 1 with "Trackback is already saved" yields
            // <response><error>1</error><message>Trackback is already saved</message></response>.
            // With an empty message the message element is left out.
            response.Clear();
            response.ContentType = "text/xml";
            response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?><response><error>" + errorNum + "</error>");
            if (!string.IsNullOrEmpty(error))
                response.Write("<message>" + HttpUtility.HtmlEncode(error) + "</message>");
            response.Write("</response>");
            // End ends the request by throwing, so a failing check in ValidateSave keeps the
            // checks after it from running.
            response.End();
        }

        public override void checkPower()
        {
            switch (this.Act)
            {
                case Action.delete:
                    // Any delete needs a Delete level of at least 1; insert, update and other
                    // actions pass.
                    if (power.Delete < 1)
                        throw new Exception("没有权限进行此操作");
                    return;

                case Action.insert:
                case Action.update:
                default:
                    return;
            }
        }

        public TrackBackValidate(Action act, int keyID)
        {
            this.Act = act;
            this.keyID = keyID;
        }

        public override void checkArgument()
        {
        }

        /// <summary>
        /// 检查引用是否存在
        /// </summary>
        public override void checkEntity()
        {
            if (Entity == null)
                throw new Exception("引用不存在");
        }

        public override void checkPowerAgain()
        {
            User user = BlogInfo.Instance().CurrentUser;
            switch (this.Act)
            {
                case Action.delete:
                    // After the first check, a delete is allowed for the author of the trackback's
                    // article or for a Delete level of 2 or more.
                    if (user.UserID != this.Entity.Article.AuthorID &&
                        power.Delete < 2)
                        throw new Exception("没有权限进行此操作");
                    return;
                case Action.insert:
                case Action.update:
                default:
                    return;
            }
        }

        public void ValidateDelete(CallValid valid, CallError error)
        {
            try
            {
                // checkEntity must run before checkPowerAgain, because checkPowerAgain reads
                // Entity.Article.
                checkPower();
                checkEntity();
                checkPowerAgain();
            }
            catch (Exception e)
            {
                error.Invoke(e.Message);
                return;
            }

            valid.Invoke();
        }

        public void ValidateSave()
        {
            //检查TrackBack相应信息是否超过限制
            int count = HtmlHelper.CheckHyperlinkCount(Entity.Excerpt);
            if (count > BlogInfo.Instance().MaxCommentURLCount)
                trackbackResponse(1, "Excerpt contains too many urls");
            //检查相关文章是否存在
            Article art = ArticleData.GetArticleByID(Entity.LogID);
            // Mode 4 is refused in the same way as a missing or locked article.
            if (art == null || art.Locked || art.Mode == 4)
                trackbackResponse(1, "Article does not exist or is locked");

            //检查TrackBack是否保存
            TrackBack trackback = TrackBackData.GetTrackBackByName(Entity.Title, Entity.Excerpt);
            // A stored trackback with the same title and excerpt counts as a duplicate.
            if (trackback != null)
                trackbackResponse(1, "Trackback is already saved");
        }

        public void ValidateAdd(CallValid valid, CallError error)
        {
            try
            {
                checkPower();
                checkEntity();
                checkPowerAgain();
            }
            catch (Exception e)
            {
                error.Invoke(e.Message);
                return;
            }

            valid.Invoke();
        }
    }
}
