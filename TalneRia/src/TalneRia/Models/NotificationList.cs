/*
 * Maps a Notifications element of Notification children and exposes them as EntityModel through
 * GetMembers, so EntityModelList.ExtractMembers can return them typed.
 */
using TalneRia.Model.Base;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalneRia.Models
{
    [Serializable]
    [XmlRoot("Notifications")]
    public class NotificationList : EntityModelList
    {
        [XmlElement("Notification")]
        public List<NotificationModel> Notifs { get; set; }
        public override List<EntityModel> GetMembers()
        {
            return ConvertMembers<NotificationModel>(Notifs);
        }
    }
}
