<?xml version="1.0" encoding="utf-8"?>
<!-- The fungicide part of the variable rate maps: the second map, which only fungicide prescriptions fill, is labelled as such. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template match="Map2Name | VRMap2Path" mode="row">
    <xsl:call-template name="row">
      <xsl:with-param name="label" select="concat('Fungicide ', name())"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
